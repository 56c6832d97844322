/*
 * Shows a 3D preview of a car under this object for the single-player and garage screens, with the
 * camera set to a local pose for each screen. onEnterSingle and onEnterGarage record the screen,
 * place the camera and spawn a car through loadModel. FixedUpdate then checks NaviInfo on every
 * physics step: it reshows the model or switches the camera pose, and hides the model through
 * onExit when neither screen is shown or a popup is open.
 */
using System;
using UnityEngine;

public class UICarModel : MonoBehaviour
{
	private const int ModeSingle = 0;
	private const int ModeGarage = 1;

	public Transform smokeFire;

	public GameObject fire;

	public GameObject smoke;

	private GameObject carmodel;

	public Camera cam;

	public Vector3 camposSingle;

	public Vector3 rotaSingle;

	public Vector3 camposGarage;

	public Vector3 rotaGarage;

	/// <summary>
	/// Starts at -1 before any screen is entered, then holds 0 for single-player or 1 for garage.
	/// </summary>
	private int lastScreen = -1;

	public static UICarModel instance;

	/// <summary>
	/// Yaw in degrees that the next spawned model uses. loadModel overwrites it with the old
	/// model's yaw before destroying that model.
	/// </summary>
	private float currentYaw = 150f;

	private void FixedUpdate()
	{
		if (carmodel == null)
		{
			return;
		}
		smokeFire.rotation = carmodel.transform.rotation;
		if (NaviInfo.isInGarage && NaviInfo.popUpCount <= 0)
		{
			// The camera is set again only when the model is hidden or the screen has changed, not
			// on every step.
			if (!carmodel.activeSelf || this.lastScreen != 1)
			{
				this.lastScreen = 1;
				carmodel.SetActive(true);
				cam.transform.localPosition = this.camposGarage;
				cam.transform.localRotation = Quaternion.Euler(this.rotaGarage);
			}
		}
		else if (NaviInfo.isInSinglePlayer && NaviInfo.popUpCount <= 0)
		{
			if (!carmodel.activeSelf || this.lastScreen != 0)
			{
				this.lastScreen = 0;
				carmodel.SetActive(true);
				cam.transform.localPosition = this.camposSingle;
				cam.transform.localRotation = Quaternion.Euler(this.rotaSingle);
			}
		}
		else if (carmodel.activeSelf)
		{
			// This branch also runs when either screen is shown while popUpCount is above zero, so
			// open popups hide the preview.
			onExit();
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
	}

	public void onEnterSingle()
	{
		this.lastScreen = 0;
		gameObject.SetActive(true);
		cam.transform.localPosition = this.camposSingle;
		cam.transform.localRotation = Quaternion.Euler(this.rotaSingle);
		loadModel(CarInfo.selectedCar);
	}

	public void onEnterGarage()
	{
		this.lastScreen = 1;
		gameObject.SetActive(true);
		cam.transform.localPosition = this.camposGarage;
		cam.transform.localRotation = Quaternion.Euler(this.rotaGarage);
		loadModel(CarInfo.currentCar);
	}

	public void onEnterLastScreen()
	{
		// Any value other than 0, including the initial -1, opens the garage view.
		if (this.lastScreen == 0)
		{
			onEnterSingle();
		}
		else
		{
			onEnterGarage();
		}
	}

	public void onExit()
	{
		if (carmodel != null)
		{
			carmodel.SetActive(false);
		}
	}

	public void loadModel(int car)
	{
		if (carmodel != null)
		{
			// The replacement car appears at the same heading as the car it replaces.
			this.currentYaw = carmodel.transform.rotation.eulerAngles.y;
			UnityEngine.Object.Destroy(carmodel);
		}
		// Builds the resource path from the car index plus one, so index 2 loads
		// "UI_CarModels/Car03".
		carmodel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI_CarModels/Car0" + (car + 1)), base.transform.position, Quaternion.Euler(new Vector3(0f, currentYaw, 0f)));
		carmodel.transform.parent = base.transform;
	}
}
