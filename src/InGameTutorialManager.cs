/*
 * Runs the in-game tutorial as an ordered array of steps and resumes after the last step saved in
 * GameSave. InGameSetup works out the next step and subscribes to the normal or kata player's
 * movement. When the reported x reaches the step's targetDistance, the step's object and message
 * are shown and the game is paused. A press on the trigger ends the step, saves it and advances.
 * Initialize must run first, because it sets the singleton that the rest of the game reads.
 */
using UnityEngine;

public class InGameTutorialManager : MonoBehaviour
{
	static InGameTutorialManager _inst = null;
	public static InGameTutorialManager Instance { get { return _inst; } }
	
	[System.Serializable]
	public class TutorialStep
	{
		public float targetDistance;
		public GameObject targetObject; 
		public GameSave.InGameTutState state;
		public string msgKey;
		public Vector3 msgPos;
	}

	public TutorialStep[] normalTutorialSteps;
	public UIAnchor[] anchors;

	public int normalStepIndex = 0;

	public UILabel msgLable;
	public GameObject bgDim;

	public UIEventTrigger eventTrigger;

	public void Initialize()
	{
		OnSceneDebug.Log("InGameTutorialManager - Initialize");
		
		_inst = this;
		// The manager outlives scene loads, so each game's InGameSetup reparents it and wires it
		// up again.
		DontDestroyOnLoad(gameObject);
	}

	public void InGameSetup()
	{
		if (GameSave.GetInstance().InGameTutorialProcess == GameSave.InGameTutState.NONE)
			GameSave.GetInstance().InGameTutorialProcess = GameSave.InGameTutState.STARTED;

		GameSave.InGameTutState tutState = GameSave.GetInstance().InGameTutorialProcess;
		
		OnSceneDebug.Log("InGameTutorialManager - InGameSetup");
		normalStepIndex = 0;

		// Reparenting keeps the world scale, so the local scale is reset to one under the UI
		// camera.
		transform.parent = InGameManager.Instance.uiController.uiCameraObject.transform;
		transform.localScale = Vector3.one;

		// Resumes after the saved step: if the saved state matches step 2, normalStepIndex becomes
		// 3.
		for (int i = 0; i < normalTutorialSteps.Length; ++i)
		{
			if (normalTutorialSteps[i].state == tutState)
			{
				normalStepIndex = i + 1;
				break;
			}
		}

		// This relies on enum order: saved states before KATA_MODE follow the normal player, later
		// ones follow the kata player.
		if (tutState < GameSave.InGameTutState.KATA_MODE)
			InGameManager.Instance.currentPlayer.OnPlayerMove += HandleOnPlayerMove;
		else
		{
			InGameManager.Instance.kataPlayer.OnPlayerMove += HandleOnKataMove;
		}

		EventDelegate.Add(eventTrigger.onPress, HandleOnClickNext);

		gameObject.SetActive(true);
		var camera = InGameManager.Instance.uiController.uiCameraObject.GetComponent<Camera>();
		foreach (var anchor in anchors)
		{
			OnSceneDebug.Log("UIAnchor setup :" + anchor.name);
			anchor.uiCamera = camera;
			anchor.enabled = true;
		}
	}

	void HandleOnPlayerMove(float floatValue)
	{
		// This fires on each move event while x is at or past the target, not only once.
		if (floatValue >= normalTutorialSteps[normalStepIndex].targetDistance)
			ProcessTutorialStep(normalTutorialSteps[normalStepIndex]);
	}

	void HandleOnKataMove(float floatValue)
	{
		if (floatValue >= normalTutorialSteps[normalStepIndex].targetDistance)
			ProcessTutorialStep(normalTutorialSteps[normalStepIndex]);
	}

	void HandleOnClickNext()
	{		
		EndTutorialStep(normalTutorialSteps[normalStepIndex]);
	}

	void ProcessTutorialStep(TutorialStep tutorialStep)
	{
		OnSceneDebug.Log("ProcessTutorialStep:" + System.Enum.GetName(typeof(GameSave.InGameTutState), tutorialStep.state) );

		if (tutorialStep.state == GameSave.InGameTutState.HP_BAR)
		{
			TimeLifeBar timeBar = tutorialStep.targetObject.GetComponent<TimeLifeBar>();
			timeBar.SetMaxTime(InGameManager.Instance.CurrentGameStates.maxTimeLife, InGameManager.Instance.CurrentGameStates.timeBarSize);
			// The bar is filled by ratio: 30 of a maximum of 60 gives 0.5.
			timeBar.UpdateTime(InGameManager.Instance.currentTimeLife / InGameManager.Instance.CurrentGameStates.maxTimeLife, 0);
		}

		if (tutorialStep.state == GameSave.InGameTutState.KATA_BAR || tutorialStep.state == GameSave.InGameTutState.KATA_MODE)
		{
			TimeLifeBar kataBar = tutorialStep.targetObject.GetComponent<TimeLifeBar>();
			kataBar.SetMaxTime(InGameManager.Instance.CurrentGameStates.maxKataEN, InGameManager.Instance.CurrentGameStates.kataBarSize);
			kataBar.UpdateTime(InGameManager.Instance.currentKataEN / InGameManager.Instance.CurrentGameStates.maxKataEN, 0);
			
		}
		
		tutorialStep.targetObject.SetActive(true);
		msgLable.enabled = true;
		msgLable.text = Localization.Get(tutorialStep.msgKey, true);
		msgLable.cachedTransform.localPosition =  tutorialStep.msgPos;
		bgDim.SetActive(true);			
		InGameManager.Instance.PauseInGame(true);

	}

	void EndTutorialStep(TutorialStep tutorialStep)
	{
		OnSceneDebug.Log("EndTutorialStep:" + System.Enum.GetName(typeof(GameSave.InGameTutState), tutorialStep.state) );
		// The finished step is saved so that a later InGameSetup resumes after it.
		GameSave.GetInstance().InGameTutorialProcess = tutorialStep.state;

		tutorialStep.targetObject.SetActive(false);
		msgLable.enabled = false;
		bgDim.SetActive(false);
		InGameManager.Instance.PauseInGame(false);

		// After the KATA_BAR step, distance is tracked on the kata player and the saved progress
		// becomes KATA_MODE, overwriting the value written above.
		if(tutorialStep.state == GameSave.InGameTutState.KATA_BAR)
			EndNormalTutorial();

		OnSceneDebug.Log("inGameTutorialManager.EndTutorialStep() with step="+normalStepIndex);
		normalStepIndex++;
		// Finishing the final step saves END and unhooks every listener.
		if (normalStepIndex == normalTutorialSteps.Length)
			EndTutorial();
	}

	void EndNormalTutorial()
	{
		OnSceneDebug.Log("EndNormalTutorial");
		InGameManager.Instance.currentPlayer.OnPlayerMove -= HandleOnPlayerMove;
		InGameManager.Instance.kataPlayer.OnPlayerMove += HandleOnKataMove;
		GameSave.GetInstance().InGameTutorialProcess = GameSave.InGameTutState.KATA_MODE;
	}

	void EndTutorial()
	{
		OnSceneDebug.Log("EndTutorial");
		GameSave.GetInstance().InGameTutorialProcess = GameSave.InGameTutState.END;
		InGameManager.Instance.kataPlayer.OnPlayerMove -= HandleOnKataMove;

		EventDelegate.Remove(eventTrigger.onPress, HandleOnClickNext);

		gameObject.SetActive(false);
	}
}
