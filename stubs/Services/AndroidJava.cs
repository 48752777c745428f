// Stand-in for Unity's Android bridge: there is no Android here, so no static field is found and
// calls do nothing; the scripts' own null checks run.
using System;

public class AndroidJavaObject : IDisposable
{
    public AndroidJavaObject(string className) { }
    public T GetStatic<T>(string fieldName) => default(T);
    public void CallStatic(string methodName, params object[] args) { }
    public void Dispose() { }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
}
