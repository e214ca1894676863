/*
 * Drives one exposed AudioMixer parameter and can persist it in PlayerPrefs under PREFS_KEY plus
 * the parameter name. Start loads the saved value into the mixer, then sets any Toggle or Slider
 * on the same object to match. Update writes the public value field to the mixer whenever it
 * changes, without saving. Toggle and SetValue write the mixer and also save when save is set.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Zenrovan.Audio
{
	/// <summary>
	/// Based off https://feedback.unity3d.com/suggestions/add-an-option-to-get-audiomixer-group-volume
	/// </summary>
	public class MixerControl : MonoBehaviour
	{
		/// <summary>
		/// <para> If we have a toggle we can setup toggling a value between onValue and offValue
		/// Note that if inverseToggle bool is enabled, reverse behavior applies i.e toggle true sets this param to offValue.</para>
		/// <para> This is useful if you want to allow user to toggle Setting(s) in your Options menu and simply set the stage for it, but the intention
		/// is to use script to set the values for the settings if needed during gameplay or events. Simple settig/value retrieval is available via public members: </para>
		/// <para> `bool IsOn` Returns true if the saved value is not offValue</para>
		/// <para> `void Toggle(bool toggle)` Toggles either offValue/onValue with standard behavior</para>
		/// <para> `void SetValue(float value)` Sets value regardless if this Setting is a toggle</para>
		/// </summary>
		[Tooltip("The Audio Mixer to control"), SerializeField]
		private AudioMixer audioMixer;
		/// <summary>
		/// Also forms the PlayerPrefs key, so two controls with the same name share a saved value.
		/// </summary>
		[Tooltip("Name of the parameter to control"), SerializeField]
		private string parameterName;
		/// <summary>
		/// Polled every Update, and any change is sent to the mixer but never saved.
		/// </summary>
		[Tooltip("The value we are setting"), SerializeField]
		public float value;
		[Tooltip("If the controls should act like a toggle"), SerializeField]
		private bool isToggle = false;
		[Tooltip("The ON value for this parameter, used for Toggles"), SerializeField, DisplayIf("isToggle", true)]
		private float onValue;
		/// <summary>
		/// IsOn compares the saved value against this value exactly.
		/// </summary>
		[Tooltip("The value that's considered as OFF for this parameter"), SerializeField, DisplayIf("isToggle", true)]
		private float offValue;
		/// <summary>
		/// With this set, a checked UI toggle maps to offValue.
		/// </summary>
		[Tooltip("Whether the toggle needs to be inversed"), SerializeField, DisplayIf("isToggle", true)]
		private bool inverseToggle;

		/// <summary> The key that we use to save the preferences with, along with the parameter name </summary>
		private const string PREFS_KEY = "MixerControl";
		/// <summary> The playerprefs key </summary>
		private string playerprefsKey;
		/// <summary>
		/// Set to the value field in Start, so the first Update keeps the saved value that Start
		/// applied.
		/// </summary>
		private float lastValue;

		#region Unity Methods
		/// <summary>
		/// on Start lets grab the initial values, setup the sliders and the volume
		/// </summary>
		private void Start()
		{
			// Initialize all variables
			Initialize();
			lastValue = value;

			// Update toggle state
			Toggle component = GetComponent<Toggle>();
			// Assigning isOn fires the toggle's onValueChanged as a user click would, so listeners
			// wired to Toggle run here.
			if (component != null) component.isOn = IsOn;

			// Update slider state
			Slider slider = GetComponent<Slider>();
			// Assigning value fires the slider's onValueChanged, which can call SetValue and save
			// the same value again.
			if (slider != null) slider.value = SavedParameterValue;
		}

		/// <summary> Update the exposed parameter of the mixer </summary>
		private void Update()
		{
			// Compares against the previous frame's field, not the mixer, so values set through
			// Toggle or SetValue stay until the field itself changes.
			if (value != lastValue) Value = value;
			lastValue = value;
		}
		#endregion
		/// <summary> Bool to check if we need to save the edited setting to disc </summary>
		[Tooltip("If the edited setting should save to disc"), SerializeField]
		private bool save = true;

		#region Properties
		/// <summary> Exposed parameter of a mixer </summary>
		public float Value
		{
			// The bool result of GetFloat is ignored, so a parameter name that is not exposed goes
			// unnoticed.
			get
			{
                // Get curerent exposed parameter value of a mixer
                audioMixer.GetFloat(parameterName, out float outValue);
				return outValue;
			}
			// The setter only writes the mixer. Saving is handled separately through
			// SavedParameterValue.
			private set { audioMixer.SetFloat(parameterName, value); }
		}

		/// <summary> Property for saving and reading value from playerprefs </summary>
		public float SavedParameterValue
		{
			// With save on, a missing key falls back to the current mixer value. Reading needs
			// Initialize to have set playerprefsKey.
			get { return save ? PlayerPrefs.GetFloat(playerprefsKey, Value) : Value; }
			// This writes regardless of save, so callers check save first.
			private set { PlayerPrefs.SetFloat(playerprefsKey, value); }
		}

		/// <summary> Check whether we are using this as toggle and it's ON </summary>
		public bool IsOn
		{
			get
			{
				// isToggle is not checked, so for a non-toggle control any saved value other than
				// offValue counts as on.
				bool isOn = SavedParameterValue != offValue;
				return inverseToggle ? !isOn : isOn;
			}
		}
		#endregion

		#region Public methods
		/// <summary> Initializes variables </summary>
		public void Initialize()
		{
			// Must run before SavedParameterValue is read, since that builds the key.
			playerprefsKey = PREFS_KEY + parameterName;

			// Pushes the saved value, or the mixer's own value when nothing is saved, back into
			// the mixer.
			Value = SavedParameterValue; // set final value to mixer, when entering sound menu
		}

		/// <summary>
		/// Toggles audio value between off and initial value
		/// </summary>
		/// <param name="on"></param>
		public void Toggle(bool on)
		{
			// return if its not initialized properly
			if (audioMixer == null || string.IsNullOrEmpty(parameterName)) return;
            
			// After this, on means the onValue side. For example, with inverseToggle a UI value of
			// true gives offValue.
			on = inverseToggle ? !on : on;
            
			// Turning off is skipped when the mixer already holds offValue exactly, and the saved
			// value is then left as is.
			if (!on)
			{
				var currentValue = Value;
				// No need for setting the value if it's already set as off
				if (currentValue == offValue) return;
			}

            // toggle the value
            Value = !on ? offValue : onValue;

			// Saves the same value just sent to the mixer.
			if (save)
			{
				SavedParameterValue = !on ? offValue : onValue;
			}
		}

		/// <summary>
		/// Allows direct setting of the value for this sound setting
		/// </summary>
		/// <param name="value"></param>
		public void SetValue (float value)
		{
			// return if its not initialized properly
			if (audioMixer == null || string.IsNullOrEmpty(parameterName)) return;
            
			// Unlike Toggle, this always writes, even if the mixer already holds the value.
			Value = value;

			if (save)
			{
				SavedParameterValue = value;
			}
		}
		#endregion
	}
}
