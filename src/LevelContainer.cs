/*
 * An asset holding a named array of levels, with sixty slots by default.
 */
using UnityEngine;


public class LevelContainer : ScriptableObject
{

    public string Name;

    public Level[] Levels = new Level[60];
}
