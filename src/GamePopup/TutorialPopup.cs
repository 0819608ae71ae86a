/*
 * Steps through a set of tutorial sections, keeping one active at a time and hiding Back on the
 * first. Next on the last section, or Skip at any point, closes the popup by its id and reports
 * EventTrigged to the callback. Finishing reports 1 and skipping reports 2, so the caller can tell
 * them apart.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class TutorialPopup : BasicPopup
	{
		public GameObject[] tutorialSectionContainers;
		/// <summary>
		/// Index of the visible section. SetPopupData activates the section at this index and hides
		/// Back whatever the index is.
		/// </summary>
		public int currentTutorialIdx = 0;


		public UIEventTrigger nextBtn;
		public UIEventTrigger backBtn;
		public UIEventTrigger skipBtn;
		
		public override PopupType GetPopupType ()
		{
			return PopupType.Tutorial;
		}
		
		protected override void OnEnable ()
		{
			base.OnEnable ();
			EventDelegate.Add (nextBtn.onClick, HandleOnClickNext);
			EventDelegate.Add (backBtn.onClick, HandleOnClickBack);
			EventDelegate.Add (skipBtn.onClick, HandleOnClickSkip);
		}
		protected override void OnDisable ()
		{
			base.OnDisable ();
			
			EventDelegate.Remove (nextBtn.onClick, HandleOnClickNext);
			EventDelegate.Remove (backBtn.onClick, HandleOnClickBack);
			EventDelegate.Remove (skipBtn.onClick, HandleOnClickSkip);
		}
		
		public override void SetPopupData (int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);
			
			tutorialSectionContainers [currentTutorialIdx].SetActive (true);
			backBtn.gameObject.SetActive (false);
		}
		
		void NextTutorial ()
		{
			// Stops at the last index: with four sections, Next moves from 0 up to 3, and the
			// following press closes the popup instead.
			if (currentTutorialIdx < tutorialSectionContainers.Length - 1) {
				tutorialSectionContainers [currentTutorialIdx].SetActive (false);
				currentTutorialIdx++;
				tutorialSectionContainers [currentTutorialIdx].SetActive (true);
				backBtn.gameObject.SetActive (true);
			} else {
				controller.CloseByID (id);
				callback (id, PopupState.EventTrigged, 1);
			}
		}
		
		void PrevTutorial ()
		{
			if (currentTutorialIdx > 0) {
				tutorialSectionContainers [currentTutorialIdx].SetActive (false);
				currentTutorialIdx--;
				tutorialSectionContainers [currentTutorialIdx].SetActive (true);
				// Back stays visible only while there is an earlier section to return to.
				backBtn.gameObject.SetActive (currentTutorialIdx > 0);
			}
		}
		
		void HandleOnClickNext ()
		{
			NextTutorial ();
		}
		
		void HandleOnClickBack ()
		{
			PrevTutorial ();
		}
		
		void HandleOnClickSkip ()
		{
			controller.CloseByID (id);
			callback (id, PopupState.EventTrigged, 2);
		}
	}
}
