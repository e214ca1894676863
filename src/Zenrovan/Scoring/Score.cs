/*
 * Asset holding a score as matching int and float values; every add or set updates both and raises
 * OnScoreChanged, and the float value is written to PlayerPrefs whenever ApplicationManager
 * reports lost focus.
 */
using UnityEngine;

namespace Zenrovan.Scoring {
	/// <summary>
	/// Data to represent our score, score is self-sustained and will invoke an event when changed
	/// </summary>
	[CreateAssetMenu (menuName = "Scriptable Object/Score")]
	public class Score : ScriptableObject {
		public int IntValue { get; private set; }

		public float FloatValue { get; private set; }

		public event StateChanged OnScoreChanged;

		private const string PREFS_KEY = "Score";

		[Tooltip ("The expected default value")]
		[SerializeField]
		private float defaultValue;

		[Tooltip ("The key that is used to save the score")]
		[SerializeField]
		private string key = PREFS_KEY;

		[Tooltip ("If this score should be saved automatically")]
		[SerializeField]
		private bool autoSave;

		private void OnEnable () {
			ApplicationManager.onLostFocus += SaveScore;
			LoadScore ();
		}

		private void OnDisable () {
			ApplicationManager.onLostFocus -= SaveScore;
		}

		/// <summary>
		/// Adds points to this score
		/// </summary>
		/// <param name="points">Points to add</param>
		public void AddPoints (float points) {
			FloatValue += points;
			// The int side truncates toward zero, so 2.7 gives 2 and -1.5 gives -1.
			IntValue = (int)FloatValue;

			ScoreChanged ();
		}

		/// <summary>
		/// Adds points to this score
		/// </summary>
		/// <param name="points">Points to add</param>
		public void AddPoints (int points) {
			IntValue += points;
			// The float side is rebuilt from the int, so a FloatValue of 2.7 plus 1 becomes 3 and
			// the fraction is dropped.
			FloatValue = IntValue;

			ScoreChanged ();
		}

		/// <summary>
		/// Sets a point value to this score
		/// </summary>
		/// <param name="points">Points to set</param>
		public void SetPoints (float points) {
			FloatValue = points;
			IntValue = (int)FloatValue;

			ScoreChanged ();
		}

		/// <summary>
		/// Sets a point value to this score
		/// </summary>
		/// <param name="points">Points to set</param>
		public void SetPoints (int points) {
			IntValue = points;
			FloatValue = IntValue;

			ScoreChanged ();
		}

		/// <summary>
		/// Sets the local score to the saved score
		/// </summary>
		private void LoadScore () {
			if (autoSave) {
				// The stored key is PREFS_KEY plus key, so the default key gives "ScoreScore";
				// with autoSave off, any saved value is ignored and defaultValue is used.
				SetPoints (PlayerPrefs.GetFloat (PREFS_KEY + key, defaultValue));
			} else {
				SetPoints (defaultValue);
			}
		}

		/// <summary>
		/// Saves the score to playerprefs
		/// </summary>
		private void SaveScore () {
			PlayerPrefs.SetFloat (PREFS_KEY + key, FloatValue);
		}

		/// <summary>
		/// Invokes the score changed event
		/// </summary>
		private void ScoreChanged () {
			// With no subscribers the change is simply not announced.
			OnScoreChanged?.Invoke ();
		}
	}
}
