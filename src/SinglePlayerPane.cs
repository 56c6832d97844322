/*
 * Runs the car select pane used before single and multiplayer races. Entering builds the list of
 * unlocked car indices and points the iterator at the selected car. The arrow buttons then step
 * through that list with wraparound, writing the choice to CarInfo, reloading the car model and
 * redrawing the stat bars. Bar widths come from the selected car's stats, backgrounds widen for
 * cars 12 and 13, and a third tech button appears only while car 12 is selected. The start buttons
 * hide the pane and hand off to the loading screen.
 */
using UnityEngine;

public class SinglePlayerPane : MonoBehaviour 
{
    public bool isSinglePlayerPan;

    public UISprite fillSpeed;
    public UISprite bgSpeed;
    public UISprite fillEngine;
    public UISprite bgEngine;
    public UISprite fillHealth;
    public UISprite bgHealth;
    public UISprite fillNitro;
    public UISprite bgNitro;
    public UISprite fillTechPower;
    public UISprite bgTechPower;
    public UISprite fillStunPower;
    public UISprite bgStunPower;

    public MissionGrid missionGrid;
    public UICarModel uicarModel;

    /// <summary>
    /// Indices into CarInfo.listCars of unlocked cars, in ascending order; the arrows need
    /// loadCurrentAvailableCar to have filled this list.
    /// </summary>
    private BetterList<int> availableCar;
    /// <summary>
    /// Position of the selected car within availableCar.
    /// </summary>
    private int iterator;
    public LoadingScreen loadingScreen;
    public GameObject techBtn3;
    public PlayTweenPlayer tween;

    void Awake()
    {
        // Overwrites any reference set in the inspector with this object's own PlayTweenPlayer.
        tween = GetComponent<PlayTweenPlayer>();
    }

    void FixedUpdate()
    {
        // Checked every physics step; the button is refreshed only at the moment it switches on.
        if (CarInfo.selectedCar == 12)
        {
            if (!techBtn3.activeSelf)
            {
                techBtn3.SetActive(true);
                techBtn3.GetComponent<AssultTechButton>().updateButton();
            }
        }
        else
        {
            if (techBtn3.activeSelf)
            {
                techBtn3.SetActive(false);
            }
        }
    }


    public void updateStats()
    {
        // Slot 1 of the mission variables keeps the highest CP seen, and is saved only when
        // raised.
        if (MissionGrid.list_missionVar != null && MissionGrid.list_missionVar[1] < CarInfo.cpAvailable)
        {
            MissionGrid.list_missionVar[1] = CarInfo.cpAvailable;
            SaveDataManager.saveMissions();
        }

        if (missionGrid != null)
        {
            missionGrid.updateGrid();
        }

        if (isSinglePlayerPan)
        {
            // Each stat point is 5 pixels, so a stat of 30 fills 150 pixels of a 200-pixel
            // background.
            fillSpeed.width = (CarInfo.listCars[CarInfo.selectedCar].topSpeed * 5);
            fillEngine.width = (CarInfo.listCars[CarInfo.selectedCar].engine * 5);
            fillHealth.width = (CarInfo.listCars[CarInfo.selectedCar].health * 5);
            fillNitro.width = (CarInfo.listCars[CarInfo.selectedCar].nitro * 5);
            fillTechPower.width = (CarInfo.listCars[CarInfo.selectedCar].techPower * 5);
            fillStunPower.width = (CarInfo.listCars[CarInfo.selectedCar].stunPower * 5);
        

            // Cars 12 and 13 get wider backgrounds of 225 and 300 pixels, room for 45 and 60
            // points against 40 for other cars.
            if (CarInfo.selectedCar == 12)
            {
                bgNitro.width = 225;
                bgHealth.width = 225;
                bgEngine.width = 225;
                bgSpeed.width = 225;
                bgStunPower.width = 225;
                bgTechPower.width = 225;
            }
            else if (CarInfo.selectedCar == 13)
            {
                bgNitro.width = 300;
                bgHealth.width = 300;
                bgEngine.width = 300;
                bgSpeed.width = 300;
                bgStunPower.width = 300;
                bgTechPower.width = 300;
            }
            else
            {
                bgNitro.width = 200;
                bgHealth.width = 200;
                bgEngine.width = 200;
                bgSpeed.width = 200;
                bgStunPower.width = 200;
                bgTechPower.width = 200;
            }
        }
    }

    public void resetCurrentCar()
    {
        CarInfo.currentCar = CarInfo.selectedCar;
    }
    
    public void onLeftArrow()
    {
        // Example with unlocked cars {0,2,5}: from position 0 this wraps to position 2, which is
        // car 5.
        if ((--iterator) < 0)
        {
            iterator = availableCar.size - 1;
        }
        CarInfo.currentCar = availableCar[iterator];
        CarInfo.selectedCar = availableCar[iterator];
        uicarModel.loadModel(CarInfo.selectedCar);
        this.updateStats();
    }

    public void onRightArrow()
    {
        if ((++iterator) >= availableCar.size)
        {
            iterator = 0;
        }
        CarInfo.currentCar = availableCar[iterator];
        CarInfo.selectedCar = availableCar[iterator];
        uicarModel.loadModel(CarInfo.selectedCar);
        this.updateStats();
    }

    public void onStartButton()
    {
        this.onSinglePlayerExit();
        PlayTweenPlayer tween = loadingScreen.GetComponent<PlayTweenPlayer>();
        tween.gameObject.SetActive(true);
        tween.onEnter();
        loadingScreen.LoadSinglePlayer();
    }

    public void onMultiplayerStart()
    {
        // The bet must be covered by available CP before anything changes.
        if (CarInfo.cpAvailable < RaceInfo.betAmount)
        {
            TutorialManager.instance.onErrorMessage("NOT ENOUGH CP TO PLACE BET.");
            return;
        }
            
        RaceInfo.isSinglePlayer = false;
        RaceInfo.CourseSelected = -1;
        PlayTweenPlayer tween = loadingScreen.GetComponent<PlayTweenPlayer>();
        tween.gameObject.SetActive(true);
        tween.onEnter();
        loadingScreen.LoaMultiPlayer();
        // Here the pane hides after the load starts, while onStartButton hides it first.
        onSinglePlayerExit();
    }

    public void onSinglePlayerEnter()
    {
        loadCurrentAvailableCar();

        this.gameObject.SetActive(true);
        NaviInfo.isInSinglePlayer = true;
        // Alpha starts at 0 so the forward tween fades the pane in from invisible.
        GetComponent<UIWidget>().alpha = 0;
        GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
        GetComponent<UIPlayTween>().Play(true);

        updateStats();
        uicarModel.loadModel(CarInfo.selectedCar);


        // The tutorial hook runs only for the single player pane, and only when a TutorialManager
        // exists.
        if (TutorialManager.instance != null && isSinglePlayerPan)
        {
            TutorialManager.instance.onEnterSinglePlayer(); 
        }
    }

    public void onSinglePlayerExit()
    {
        this.gameObject.SetActive(false);
        NaviInfo.isInSinglePlayer = false;
    }

    public void onMultiplayerEnter()
    {
        loadCurrentAvailableCar();
        tween.onEnter();
        updateStats();
        uicarModel.loadModel(CarInfo.selectedCar);
    }

    public void onMultiplayerEnter_invite()
    {
        loadCurrentAvailableCar();
        tween.onEnter();
        updateStats();
        // The invite path shows the model through onEnterSingle instead of loading the selected
        // car.
        uicarModel.onEnterSingle();
    }

    public void loadCurrentAvailableCar()
    {
        availableCar = new BetterList<int>();
        for (int i = 0; i < CarInfo.listCars.Length; i++)
        {
            if (CarInfo.listCars[i].isUnlocked)
            {
                availableCar.Add(i);
                // Example: with unlocked cars {0,2,5} and car 5 selected, iterator becomes 2. If
                // the selected car is locked, iterator keeps its earlier value.
                if (CarInfo.selectedCar == i)
                {
                    iterator = (availableCar.size - 1);
                }  
            }
        }
    }
    
}
