/*
 * Drives the garage stats panel for the car at CarInfo.currentCar. resetStats turns that car's
 * entry in CarInfo.listCars into bar widths, cost labels and lock state, and updateCarPrice fills
 * the unlock price buttons. The left and right handlers step currentCar through indices 0 to 13,
 * wrapping at both ends, then redraw the stats, reload the 3D model and refresh the prices. The
 * unlock and upgrade handlers compare the player's CP or diamonds with the price tables, then open
 * either a purchase prompt or the shared not-enough-currency dialog. All shared state lives in
 * static CarInfo fields.
 */
using UnityEngine;

public class StatsPanel : MonoBehaviour 
{
	public UILabel labelSpeed;
	public UILabel labelEngine;
	public UILabel labelHealth;
	public UILabel labelNitro;

	public GameObject UpgradeBtn;

	public TweenAlpha btnUnlock;
	public GameObject spriteLock;
	
	/// <summary>
	/// Each fill/temp pair is set to the same width (stat × 5) by resetStats, so both bars start
	/// equal whenever the panel is reset.
	/// </summary>
	public UISprite fillSpeed, tempSpeed;
	public UISprite fillEngine, tempEngine;
	public UISprite fillHealth, tempHealth;
	public UISprite fillNitro, tempNitro;

	/// <summary>
	/// Background bar widths, chosen in resetStats by which car is selected.
	/// </summary>
	public UISprite bgSpeed;
	public UISprite bgEngine;
	public UISprite bgHealth;
	public UISprite bgNitro;

	public UISprite fillTechPower, bgTechPower, tempTechPower;
	public UISprite fillStunPower, bgStunPower, tempStunPower;

	public UILabel carCost;
	public UILabel tpLabel;
	public UILabel carLabel;

	public UILabel upgradeCostLabel;

	public UnlockCarPrompt		unlockPromptPan;
	public GameObject			upgradePromptPan;
	public ConfirmDialogue		noCpPromptPan;

	public GameObject							tunningPan;

	public UICarModel uicarModel;


	public UIButton 			btn_unlockCp;
	public UILabel				labelCostCP;
	public UILabel				labelCostDia;

	/// <summary>
	/// Refreshes the panel from scratch for the selected car, including the prices.
	/// </summary>
	public void resetStatsCurrent( )
	{
		CarInfo.carStateTemp = CarInfo.listCars[ CarInfo.currentCar ];
		resetStats( CarInfo.currentCar );
		updateCarPrice( CarInfo.currentCar );
	}

	/// <summary>
	/// Reads the bar values from listCars[car], but reads the background width, cost text, TP label
	/// and lock state from CarInfo.currentCar. It also clears any pending upgrade cost.
	/// </summary>
	public void resetStats( int car )
	{
		CarInfo.carStateTemp = CarInfo.listCars[ CarInfo.currentCar ];

		// Each stat point is 5 UI units wide, so a topSpeed of 30 gives a 150-wide bar.
		fillSpeed.width 	= CarInfo.listCars[ car ].topSpeed * 5;
		tempSpeed.width 	= CarInfo.listCars[ car ].topSpeed * 5;
		fillEngine.width 	= CarInfo.listCars[ car ].engine   * 5;
		tempEngine.width 	= CarInfo.listCars[ car ].engine   * 5;
		fillHealth.width 	= CarInfo.listCars[ car ].health   * 5;
		tempHealth.width 	= CarInfo.listCars[ car ].health   * 5;
		fillNitro.width 	= CarInfo.listCars[ car ].nitro    * 5;
		tempNitro.width 	= CarInfo.listCars[ car ].nitro    * 5;

		fillTechPower.width = CarInfo.listCars[ car ].techPower * 5;
		tempTechPower.width = CarInfo.listCars[ car ].techPower * 5;
		fillStunPower.width = CarInfo.listCars[ car ].stunPower * 5;
		tempStunPower.width = CarInfo.listCars[ car ].stunPower * 5;

		// Car 12 gets 225-wide backgrounds, car 13 gets 300, and every other car gets 200. A stat
		// of 40 fills a 200 background, and a stat of 60 fills a 300 one.
		if( CarInfo.currentCar == 12 )
		{
			bgNitro.width   = 225;
			bgHealth.width  = 225;
			bgEngine.width  = 225;
			bgSpeed.width   = 225;
			bgStunPower.width = 225;
			bgTechPower.width = 225;
		}
		else if( CarInfo.currentCar == 13 )
		{
			bgNitro.width   = 300;
			bgHealth.width  = 300;
			bgEngine.width  = 300;
			bgSpeed.width   = 300;
			bgStunPower.width = 300;
			bgTechPower.width = 300;
		}
		else
		{
			bgNitro.width   = 200;
			bgHealth.width  = 200;
			bgEngine.width  = 200;
			bgSpeed.width   = 200;
			bgStunPower.width = 200;
			bgTechPower.width = 200;
		}

		updateCarPrice( CarInfo.currentCar );

		if( carCost != null )
		{
			// An unlocked car shows no price. It hides the child label used for the diamond add-on
			// and enables upgrading.
			if( CarInfo.listCars[ CarInfo.currentCar ].isUnlocked )
			{
				carCost.text = string.Empty;
				carCost.transform.GetChild( 0 ).gameObject.SetActive( false );
				UpgradeBtn.SetActive( true );
			}
			else
			{
				UpgradeBtn.SetActive( false );
				
				carCost.text = "UNLOCK: "+CpDisplay.getNumberWithCommas( CarInfo.CarPrice[CarInfo.currentCar] )+"CP";
				// A nonzero diamond cost adds a newline and shows "+N" in the first child of
				// carCost, which must hold a UILabel.
				if(CarInfo.CarDiamondCost[ CarInfo.currentCar ] != 0 )
				{
					carCost.text += "\n";
					carCost.transform.GetChild( 0 ).gameObject.SetActive( true );
					carCost.transform.GetChild( 0 ).GetComponent<UILabel>().text = "+"+CarInfo.CarDiamondCost[ CarInfo.currentCar ];
				}
				else
				{
					// With no diamond cost, a nonzero PP cost replaces the CP text entirely with
					// the PP price.
					if( CarInfo.CarPPCost[CarInfo.currentCar] != 0)
					{
						carCost.text = "UNLOCK: "+CpDisplay.getNumberWithCommas( CarInfo.CarPPCost[CarInfo.currentCar] )+"PP";
					}

					carCost.transform.GetChild( 0 ).gameObject.SetActive( false );
				}
			}
		}

		if( tpLabel != null )
		{
			// Cars 6 and 13 show unlimited TP instead of their tpAvailable value.
			if( CarInfo.currentCar == 6 || CarInfo.currentCar == 13 )
			{
				tpLabel.text = "TP: INFINITE";
			}
			else
			{
				tpLabel.text = "TP:"+CarInfo.listCars[ CarInfo.currentCar ].tpAvailable;
			}
		}

		if( upgradeCostLabel != null )
		{
			upgradeCostLabel.text = "COST:0CP";
		}

		// Zeroing these means onUpgradeButtonClick does nothing until other code sets a new
		// CarInfo.upgradeCost.
		StateGauge.totalCpCost 	= 0;
		CarInfo.upgradeCost 	= 0;

		// The lock tween and lock sprite change only when btnUnlock is assigned. The tween plays
		// in reverse for an unlocked car and forward for a locked one.
		if( CarInfo.carStateTemp.isUnlocked )
		{
			if( btnUnlock )
			{
				btnUnlock.PlayReverse();
				spriteLock.gameObject.SetActive( false );
			}
		}
		else
		{
			if( btnUnlock )
			{
				btnUnlock.PlayForward();
				spriteLock.gameObject.SetActive( true );
			}
		}
	}

	public void onLeftButtonClick()
	{
		// Wraps below index 0 to 13, so the car list behaves as a ring of 14 entries.
		CarInfo.currentCar --;
		if( CarInfo.currentCar < 0 )
		{
			CarInfo.currentCar = 13;
		}

		resetStats( CarInfo.currentCar );
		uicarModel.loadModel( CarInfo.currentCar );
		updateCarPrice( CarInfo.currentCar );
	}

	public void onRightButtonClick()
	{
		// Wraps past 13 back to 0.
		CarInfo.currentCar ++;
		if( CarInfo.currentCar > 13 )
		{
			CarInfo.currentCar = 0;
		}

		resetStats( CarInfo.currentCar );
		uicarModel.loadModel( CarInfo.currentCar );
		updateCarPrice( CarInfo.currentCar );
	}

	/// <summary>
	/// Does nothing when labelCostCP is unassigned. Otherwise it shows the CP price, and shows the
	/// diamond price's parent object only when the diamond cost is nonzero.
	/// </summary>
	public void updateCarPrice( int id )
	{
		if(labelCostCP == null)
			return;

		labelCostCP.text = CpDisplay.getNumberWithCommas( CarInfo.CarPrice[id] )+"CP";

		labelCostDia.transform.parent.gameObject.SetActive( CarInfo.CarDiamondCost[ id ] != 0 );
		labelCostDia.text = CarInfo.CarDiamondCost[ id ]+"   ";

		// A car that cannot be bought with CP shows "???" and greys both the label and the
		// button's default color.
		if(!CarInfo.unlockableViaCP[id])
		{
			labelCostCP.text = "???";
			labelCostCP.color = new Color(0.35f,0.35f,0.35f);
			btn_unlockCp.defaultColor = new Color(0.35f,0.35f,0.35f);
		}
		else
		{
			labelCostCP.color = new Color(0.35f,1f,0.54509807f);
			btn_unlockCp.defaultColor = new Color(0.28235295f,0.99215686f,0f);		
		}
	}

	/// <summary>
	/// When CP unlocking is still closed for this car, shows a message naming the star difficulty
	/// that must be cleared. Any car without a case gets string.Empty.
	/// </summary>
	public void onUnlockCP()
	{
		if(!CarInfo.unlockableViaCP[CarInfo.currentCar])
		{
			string s = string.Empty;
			switch(CarInfo.currentCar)
			{
				case 2:
					s = "COMPLETE ALL 1 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 3:
					s = "COMPLETE ALL 1 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 4:
					s = "COMPLETE ALL 2 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 5:
					s = "COMPLETE ALL 3 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 6:
					s = "COMPLETE ALL 4 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 7:
					s = "COMPLETE ALL 5 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 8:
					s = "COMPLETE ALL 6 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 9:
					s = "COMPLETE ALL 6 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 10:
					s = "COMPLETE ALL 7 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 11:
					s = "COMPLETE ALL 7 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 12:
					s = "COMPLETE ALL 8 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
				case 13:
					s = "COMPLETE ALL 9 STAR DIFFICULTY MISSIONS TO ENABLE CP UNLOCKING.";
					break;
			}

			TutorialManager.instance.onErrorMessage( s );
		}
		else
		{
			// Having exactly the price is enough, since only a strictly smaller balance opens the
			// not-enough dialog.
			if( CarInfo.cpAvailable < CarInfo.CarPrice[ CarInfo.currentCar ] )
			{
				print( "not enough cp" );
				
				noCpPromptPan.onEnter( "NOT ENOUGH CP, GET MORE?" );
			}
			else
			{
				string s = CpDisplay.getNumberWithCommas( CarInfo.CarPrice[ CarInfo.currentCar ] )+"CP";
				
				// Passes true here and false in onUnlockDia.
				unlockPromptPan.onEnter( s ,true);
			}
		}
	}

	public void onUnlockDia()
	{
		// Checks the diamond balance the same way; an equal balance goes on to the prompt.
		if( CarInfo.diamondAvailable < CarInfo.CarDiamondCost[ CarInfo.currentCar ] )
		{
			noCpPromptPan.onEnter( "NOT ENOUGH DIAMOND, GET MORE?" );
		}
		else
		{
			string s = CarInfo.CarDiamondCost[ CarInfo.currentCar ]+"DIAMOND";

			unlockPromptPan.onEnter( s ,false);
		}
	}

	public void onUpgradeButtonClick()
	{
		// A zero cost means no upgrade is pending, which is also the state resetStats leaves
		// behind.
		if( CarInfo.upgradeCost == 0 )
		{
			return;
		}

		if( CarInfo.cpAvailable < CarInfo.upgradeCost )
		{
			noCpPromptPan.onEnter( "NOT ENOUGH CP, GET MORE?" );
			print( "not enough cp" );
		}
		else
		{
			// Shows the upgrade prompt with the formatted cost and tells it not to return to the
			// car model screen.
			upgradePromptPan.SetActive( true );
			upgradePromptPan.GetComponent<UpgradePropt>().labelCost.text = CpDisplay.getNumberWithCommas( CarInfo.upgradeCost )+"CP";
			upgradePromptPan.GetComponent<UpgradePropt>().setQuitToCarmodelScreen( false );

			print( "confirm purchase" );
		}
	}
	
	public void setUICarModel( bool b)
	{
		if( b )
		{
			uicarModel.onEnterGarage();
		}
		else
		{
			uicarModel.onExit();
		}
	}
}
