using UnityEngine;

public class StageButton : Touchable {

	public enum StageButtonType {
		locked,
		available,
		active
	}
	
	private StageButtonType type;
	
	public GameObject locked;
	public GameObject done;
	public GameObject active;
	
	public TextMesh numberText;
	
	public int stage;
	
	public StagesController stagesController;
	
	/// <summary>
	/// The final stage.
	/// </summary>
	public bool final;

	/// <summary>
	/// Sets the type.
	/// </summary>
	/// <param name="buttonType">Button type.</param>
	public void SetType(StageButtonType buttonType) {
		// Exactly one of the three state objects ends up active for each type.
		type = buttonType;

		// Changes depending on the buttom type.
		switch(type) {
			case StageButtonType.locked:
				locked.SetActive(true);
				done.SetActive(false);
				active.SetActive(false);

				numberText.gameObject.SetActive(false);
				break;
			case StageButtonType.available:
				locked.SetActive(false);
				done.SetActive(true);
				active.SetActive(false);

				numberText.gameObject.SetActive(true);

				// The final stage's number is recoloured to contrast with the done and active
				// backgrounds.
				if(final) {
					numberText.color = Color.black;
				}
				break;
			case StageButtonType.active:
				locked.SetActive(false);
				done.SetActive(false);
				active.SetActive(true);

				numberText.gameObject.SetActive(true);

				if(final) {
					numberText.color = Color.white;
				}
				break;	
		}
	}
	
	public void SetNumber(int value) {
		numberText.text = value.ToString();
	}

	/// <summary>
	/// A locked stage does nothing but play the click sound.
	/// </summary>
	public override void OnTouchUp() {
		// Calls the play action only when active, else, it just shows up the current level.
		if(type == StageButtonType.active) {
			stagesController.Play();
		} else if(type == StageButtonType.available) {
			stagesController.SetStageButton(stage);
		}

		TouchButtonSound.instance.Play ();
	}
}
