using UnityEngine;
using UnityEngine.UI;

public class RewardWheel : MonoBehaviour {
    //Stores the references for the wheel, exit and spin levers, and the canvas panels
    public GameObject wheelCanvasPanel, rewardWheelButton, theWheel, spinLever, exitButton, showPrizeOnPopup, prizeText, prizePopup;

    //Tooltip for dev, explains how this variable works
    [Tooltip("Time the wheel spins before it begins to slow down")]
    public float timeUntilSlow = 2f;
    // The editor's timeUntilSlow, kept so each spin's random change starts from it.
    private float baseTimeUntilSlow;

    /*Stores the particle emmisions for the end of the spin, 
    stores the audio clips, stores the references to the audio source components, and stores a wheel timer*/
    public ParticleSystem[] particleStreamers;
    public AudioClip leverPullClip, wheelClackingClip, winHornClip;
    private AudioSource leverPull, wheelClacking, winHorn;
    private float wheelTimer = 0f;

    /// <summary>
    /// Found by tag in Awake; showWheel and exitWheel assume an object tagged "gamemusic" with
    /// GameMusicScript exists.
    /// </summary>
    GameObject gameMusic;
    //Stores coins won by the player
    public int coinsWon = 0;

    /*Stores whether the wheel is currently spinning or not, the accompanying prize, the compensation amount for if the player
    already has a hat or skin*/
    public bool isSpinning = false;
    /*Possible wins:
     *5 Coins
     *20 Coins
     *50 Coins
     *2X Coins
     *5X Coins
     *10X Coins
     *Chef Skin
     *Gangster Skin
     *Army Skin
     *Kid Kai Skin
     *Chef Hat
     *Spinning Hat
     *Fedora*/
    public int compAmount;
    public string compPhrase;
    /// <summary>
    /// Sprites are picked by fixed index per prize, so the array order in the editor must match
    /// these indices.
    /// </summary>
    public Sprite[] prizeSprites = new Sprite[15];

    //Reference to the wheel's hinge joint
    HingeJoint2D wheelJoint;

    //Stores the timer amount for how long the wheel has been spinning
    private float timer;

    //Tooltip for dev, explains that this value is NOT to be changed in the editor, only in code
    [Tooltip("Angular drag of the wheel will be assigned to this value when play is pressed, ASSIGNING IN EDITOR WILL DO NOTHING")]
    public float wheelAngularDrag = 0.2f;

    //Tooltip for dev, explains that this value is NOT to be changed in the editor, only in code
    [Tooltip("Motor speed will be assigned to this value when play is pressed, ASSIGNING IN EDITOR WILL DO NOTHING")]
    public float motorSpeed = 250f;

    /// <summary>
    /// The audio sources are added in Awake so they exist before any button handler can play them.
    /// </summary>
    void Awake(){
        //Stores the reference to the game music object
        gameMusic = GameObject.FindWithTag ("gamemusic");

        //Stores the references to the wheel audio generators
        leverPull = gameObject.AddComponent<AudioSource> ();
        wheelClacking = gameObject.AddComponent<AudioSource> ();
        winHorn = gameObject.AddComponent <AudioSource>();

        //Assigns the clips to the audio generators
        winHorn.clip = winHornClip;
        wheelClacking.clip = wheelClackingClip;
        leverPull.clip = leverPullClip;
    }
    // Use this for initialization
    void Start () {
        //Stores the wheel's hinge joint 
        wheelJoint = theWheel.GetComponent<HingeJoint2D>();
        baseTimeUntilSlow = timeUntilSlow;
    }//End of function
    
    // Update is called once per frame
    void Update () {
        // The spin runs in two phases: the motor drives the wheel until timeUntilSlow passes, then
        // angular drag alone slows it; the prize is read once jointSpeed falls to 45 or below, so
        // the wheel may still creep a little after the prize is chosen.
        if (isSpinning)
        {
            //Starts the time
            timer += Time.deltaTime;

            //If the timer has gone past the time before the slow begins and the use motor parameter is still enable
            if (timer >= timeUntilSlow && wheelJoint.useMotor == true)
            {
                //Set it so that the motor no longer works
                wheelJoint.useMotor = false;
            }//If the timer has gone past the time before the slow begins and the use motor parameter is disabled and the wheel speed is at most 45
            else if (timer >= timeUntilSlow && wheelJoint.jointSpeed <= 45)
            {
                //Sets up the display to show the prize
                SetupWinDisplay(theWheel.GetComponent<RectTransform>().eulerAngles.z);

                //Makes the wheel slow even more drastically
                theWheel.GetComponent<Rigidbody2D>().angularDrag = 10f;

                //Disables the ability to keep spinning
                isSpinning = false;

                //Re-enables the exit button so the user can leave the wheel panel
                exitButton.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;

                //Plays the award sounds
                winHorn.PlayOneShot(winHornClip);
                wheelClacking.Stop();

                //Enables the prize display 
                prizePopup.SetActive(true);

                //Activates the colorful effects for the prize display 
                for (int i = 0; i < particleStreamers.Length; i++)
                {
                    particleStreamers[i].Play();
                }
            }
        }
    }//End of update

    public void showWheel()
    {
        Debug.Log("show ads!");
        MixPanelScript.AdWatched (PlayerPrefs.GetString("CurrentLevel"));

        ChartBoostScript.ShowAd();
        //Enables the wheel panel, and disables the prize panel
        wheelCanvasPanel.SetActive(true);
        prizePopup.SetActive(false);
        rewardWheelButton.SetActive(false);
        //Stores whether the wheel is spinning
        isSpinning = false;

        //Locates the wheel joint's anchor
        wheelJoint.connectedAnchor = theWheel.gameObject.transform.position;
        //Plays the wheel music sound
        gameMusic.GetComponent<GameMusicScript>().RewardMusic (true);
    }//End of function

    public void exitWheel()
    {
        //Disables the rewards wheel activation button
        rewardWheelButton.gameObject.GetComponent<Button>().interactable = false;

        //Disables the wheel panel
        wheelCanvasPanel.SetActive(false);
        //Stores the audio clip to the reward music
        gameMusic.GetComponent<GameMusicScript>().RewardMusic (false);
		// State is saved on exit, after any coins or items the spin granted.
		GameStateScript.SaveState ();
    }//End of function

    public void resetWheel()
    {
        //Resets all variables accompanying the wheel to their NON-SPINNING state
        isSpinning = false;
        // coinsWon is cleared so a later fixed-coin prize does not leave an old multiplied amount
        // behind.
        coinsWon = 0;
        rewardWheelButton.SetActive(true);

        //Enables all the buttons
        spinLever.gameObject.GetComponent<Button>().interactable = true;
        rewardWheelButton.gameObject.GetComponent<Button>().interactable = true;
    }//End of function

    public void SpinTheWheel()
    {
        //Plays the audio clips for the wheel and spin lever
        leverPull.PlayOneShot(leverPullClip, 1);
        // Play takes a delay in audio samples, so the clacking begins slightly after the lever
        // sound.
        wheelClacking.Play(30000);
        wheelClacking.loop = false;
        wheelTimer = 0;
        //Disables the spin button so the player cannot attempt a spin in the middle of a spin
        spinLever.gameObject.GetComponent<Button>().interactable = false;

        //Disables the button for exiting, locking the player in the wheel panel until the wheel is done spinning
        exitButton.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;

        //Activates the motor powering the rotation of the wheel
        wheelJoint.useMotor = true;

        //Randomizes the time before the wheel begins to slow down
        timeUntilSlow = baseTimeUntilSlow + Random.Range(-1f, 1f);

        //Sets the wheel's angular drag value and the motor's speed to the editor-defined data
        theWheel.GetComponent<Rigidbody2D>().angularDrag = wheelAngularDrag;
        // JointMotor2D is a struct, so the motor is copied, edited and assigned back; changing
        // wheelJoint.motor.motorSpeed directly would not compile.
        JointMotor2D currentSettings;
        currentSettings = wheelJoint.motor;
        currentSettings.motorSpeed = motorSpeed;
        wheelJoint.motor = currentSettings;

        //Sets the slow timer to zero
        timer = 0;

        //Enables the ability to keep spinning so the update function will work properly
        isSpinning = true;
    }//End of function

    /// <summary>
    /// Each 45 degree band of the wheel's z rotation maps to one prize, eight bands covering 0 to
    /// 360. Unity reports eulerAngles.z in the 0 to 360 range, so every stop lands in some band;
    /// for example an angle of 200 falls in the 180 to 225 band and pays 20 coins.
    /// </summary>
    public void SetupWinDisplay(float wheelEndAngle)
    {
        //IF the wheel's end angle is at the first prize
        if (wheelEndAngle <= 45)
        {
            //Gives the player 5 coins
            giveCoins(5);

            //Changes the display sprite and text instructions
            showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[3];
            prizeText.gameObject.GetComponent<Text>().text = "You won 5 Coins!";//End of if
        }//End of if
         //IF the wheel's end angle is at the second prize
        else if (wheelEndAngle > 45 && wheelEndAngle <= 90)
        {
            //Gives the player coins, multiplied based on what the menu shows
            multiplyCoins(2);

            //Changes the display sprite and text instructions
            showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[2];
            prizeText.gameObject.GetComponent<Text>().text = "You won " + coinsWon + " Coins!";//End of if
        }//End of if
         //IF the wheel's end angle is at the third prize
        else if (wheelEndAngle > 90 && wheelEndAngle <= 135)
        {
            //Gives the player coins, multiplied based on what the menu shows
            multiplyCoins(5);

            //Changes the display sprite and text instructions
            showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[2];
            prizeText.gameObject.GetComponent<Text>().text = "You won " + coinsWon + " Coins!";//End of if
        }//End of if
         //IF the wheel's end angle is at the fourth prize
        else if (wheelEndAngle > 135f && wheelEndAngle <= 180)
        {
            //Gives the player a cool new hat!, or compensation coins if player already has item
            giveHat();
        }//End of if
         //IF the wheel's end angle is at the fifth prize
        else if (wheelEndAngle > 180f && wheelEndAngle <= 225)
        {
            //Gives the player 20 coins
            giveCoins(20);

            //Changes the display sprite and text instructions
            showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[3];
            prizeText.gameObject.GetComponent<Text>().text = "You won 20 Coins!";//End of if
        }//End of if
         //IF the wheel's end angle is at the sixth prize
        else if (wheelEndAngle > 225f && wheelEndAngle <= 270)
        {
            //Gives the player 50 coins
            giveCoins(50);

            //Changes the display sprite and text instructions
            showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[3];
            prizeText.gameObject.GetComponent<Text>().text = "You won 50 Coins!";//End of if
        }//End of if
         //IF the wheel's end angle is at the seventh prize
        else if (wheelEndAngle > 270f && wheelEndAngle <= 315)
        {
            //Gives the player coins, multiplied based on what the menu shows
            multiplyCoins(10);

            //Changes the display sprite and text instructions
            showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[2];
            prizeText.gameObject.GetComponent<Text>().text = "You won " + coinsWon + " Coins!";//End of if
        }//End of if
         //IF wheel's end angle is at the eighth prize
        else if (wheelEndAngle > 315f && wheelEndAngle <= 360)
        {
            //Gives the player a cool new skin!, or compensation coins if player already has item
            giveSkin();
        }//End of if
    }//End of function

    static void giveCoins(int amount)
    {
        //Adds the given amount of coins to the total 
        GameStateScript.AddCoinsToTotal(amount);
    }//End of function

    /// <summary>
    /// The player's level coin count is treated as already banked, so only the extra part is added:
    /// with 30 level coins and a multiplier of 5, coinsWon becomes 150 and 120 is added to the
    /// total. With zero level coins the prize is zero.
    /// </summary>
    static void multiplyCoins(int multiply)
    {
        //Initializes the variables for the earned coins and the level's coins
        int coinsEarned = 0, levelCoins = 0;

        //Finds the coins collected in this level
        levelCoins = GameObject.FindWithTag("Player").GetComponent<Player>().getCoinCount();

        //Finds the multiplied coin amount
        coinsEarned = levelCoins * multiply;

        //Sets the value for how much the coins earned were
        GameObject.Find("Ad Wheel/ChartBoostADs").GetComponent<RewardWheel>().coinsWon = coinsEarned;

        //Multiplies the coins found in this level
        GameStateScript.AddCoinsToTotal(coinsEarned - levelCoins);
    }//End of function
    static void giveTreats()
    { }//End of function

    void giveSkin()
    {
        //Initializes the value for the random skin
        int randomSkin = 0;

        //Attains a random number to choose what skin to give 
        randomSkin = Random.Range(1, 5);

        //Depending on what the randomNumber variable stores, this switch can change the result of the win
        switch (randomSkin)
        {
            //Choose the Chef Skin
            case 1:
                //IF the Chef Skin has already been bought or found
                if (PlayerPrefs.GetInt("Chef Kai_inShop") == 2)
                {
                    //Gain coin compensation
                    GameStateScript.AddCoinsToTotal(compAmount);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[5];
                    prizeText.gameObject.GetComponent<Text>().text = compPhrase;//End of ifelse
                }//End of if
                //ELSE IF the player has not yet discovered the Chef Skin
                else
                {
                    //Gives the player the Chef Skin
                    PlayerPrefs.SetInt("Chef Kai_inShop", 2);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[5];
                    prizeText.gameObject.GetComponent<Text>().text = "You won the Chef Skin!";//End of if
                }//End of if
                break;
            //Chose the Gangster Skin
            case 2:
                //IF the Gangster Skin has already been bought or found
                if (PlayerPrefs.GetInt("Gangster Kai_inShop") == 2)
                {
                    //Gain coin compensation
                    GameStateScript.AddCoinsToTotal(compAmount);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[6];
                    prizeText.gameObject.GetComponent<Text>().text = compPhrase;//End of ifelse
                }//End of if
                //ELSE IF the player has not yet discovered the Gangster Skin
                else
                {
                    //Gives the player the Gangster Skin
                    PlayerPrefs.SetInt("Gangster Kai_inShop", 2);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[6];
                    prizeText.gameObject.GetComponent<Text>().text = "You won the Gangster Skin!";//End of if
                }//End of if
                break;
            //Chose the Kid Kai Skin
            case 3:
                //IF the Kid Kai Skin has already been bought or found
                if (PlayerPrefs.GetInt("Kid Kai_inShop") == 2)
                {
                    //Gain coin compensation
                    GameStateScript.AddCoinsToTotal(compAmount);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[7];
                    prizeText.gameObject.GetComponent<Text>().text = compPhrase;//End of ifelse
                }//End of if
                //ELSE IF the player has not yet discovered the Kid Kai Skin
                else
                {
                    //Gives the player the Kid Kai Skin
                    PlayerPrefs.SetInt("Kid Kai_inShop", 2);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[7];
                    prizeText.gameObject.GetComponent<Text>().text = "You won the Kid Kai Skin!";//End of if
                }//End of if
                break;
            //Chose the Army Skin
            case 4:
                //IF the Army Skin has already been bought or found
                if (PlayerPrefs.GetInt("Army Kai_inShop") == 2)
                {
                    //Gain coin compensation
                    GameStateScript.AddCoinsToTotal(compAmount);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[8];
                    prizeText.gameObject.GetComponent<Text>().text = compPhrase;//End of ifelse
                }//End of if
                //ELSE IF the player has not yet discovered the Army Skin
                else
                {
                    //Gives the player the Army Skin
                    PlayerPrefs.SetInt("Army Kai_inShop", 2);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[8];
                    prizeText.gameObject.GetComponent<Text>().text = "You won the Army Kai Skin!";//End of if
                }//End of if
                break;
            default:
                break;
        }//End of switch
    }//End of function

    void giveHat()
    {
        //Initializes the value for the random hat
        int randomHat = 0;

        //Attains a random number to choose what hat to give 
        randomHat = Random.Range(1, 5);

        //Depending on what the randomNumber variable stores, this switch can change the result of the win
        switch (randomHat)
        {
            //Choose the Chef Hat
            case 1:
                //IF the Chef Hat has already been bought or found
                if (PlayerPrefs.GetInt("Chef_inShop") == 2)
                {
                    //Gain coin compensation
                    GameStateScript.AddCoinsToTotal(compAmount);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[9];
                    prizeText.gameObject.GetComponent<Text>().text = compPhrase;//End of ifelse
                }//End of if
                //ELSE IF the player has not yet discovered the Chef Hat
                else
                {
                    //Gives the player the Chef Hat
                    PlayerPrefs.SetInt("Chef_inShop", 2);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[9];
                    prizeText.gameObject.GetComponent<Text>().text = "You won the Chef Hat!";//End of if
                }//End of if
                break;
            //Chose the Fedora
            case 2:
                //IF the Fedora has already been bought or found
                if (PlayerPrefs.GetInt("Fedora_inShop") == 2)
                {
                    //Gain coin compensation
                    GameStateScript.AddCoinsToTotal(compAmount);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[10];
                    prizeText.gameObject.GetComponent<Text>().text = compPhrase;//End of ifelse
                }//End of if
                //ELSE IF the player has not yet discovered the Fedora
                else
                {
                    //Gives the player the Fedora
                    PlayerPrefs.SetInt("Fedora_inShop", 2);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[10];
                    prizeText.gameObject.GetComponent<Text>().text = "You won the Fedora!";//End of if
                }//End of if
                break;
            //Chose the Propeller Hat
            case 3:
                //IF the Propeller Hat has already been bought or found
                if (PlayerPrefs.GetInt("Spinny Hat_inShop") == 2)
                {
                    //Gain coin compensation
                    GameStateScript.AddCoinsToTotal(compAmount);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[11];
                    prizeText.gameObject.GetComponent<Text>().text = compPhrase;//End of ifelse
                }//End of if
                //ELSE IF the player has not yet discovered the Propeller Hat
                else
                {
                    //Gives the player the Propeller Hat
                    PlayerPrefs.SetInt("Spinny Hat_inShop", 2);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[11];
                    prizeText.gameObject.GetComponent<Text>().text = "You won the Propeller Hat!";//End of if
                }//End of if
                break;
            //Chose the Patriotic Top Hat
            case 4:
                //IF the Patriotic Top Hat has already been bought or found
                if (PlayerPrefs.GetInt("Army Hat_inShop") == 2)
                {
                    //Gain coin compensation
                    GameStateScript.AddCoinsToTotal(compAmount);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[12];
                    prizeText.gameObject.GetComponent<Text>().text = compPhrase;//End of ifelse
                }//End of if
                //ELSE IF the player has not yet discovered the Patriotic Top Hat
                else
                {
                    //Gives the player the Patriotic Top Hat
                    PlayerPrefs.SetInt("Army Hat_inShop", 2);

                    //Changes the display sprite and text compensation coin amount
                    showPrizeOnPopup.gameObject.GetComponent<Image>().sprite = prizeSprites[12];
                    prizeText.gameObject.GetComponent<Text>().text = "You won the Army Hat!";//End of if
                }//End of if
                break;
            default:
                break;
        }//End of switch
    }//End of function
}//End of RewardWheel
