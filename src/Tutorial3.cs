/// <summary>
/// Runs a five-step tutorial: it loads a prebuilt ship, then moves a State value from Step1 to
/// Step5, with each step showing a message and hooking its own events. Every transition calls
/// CleanupState for the old step before SetupState for the next one, so the old step's handlers and
/// input block are removed before new ones are added. Step2 waits for a RocketMedium to be placed
/// on the target cell and undoes wrong placements later, in Update. Skipping cleans up the current
/// step, hides the message and ends the tutorial.
/// </summary>
public class Tutorial3 : ITutorialScript
{
	private enum State
	{
		Step1,
		Step2,
		Step3,
		Step4,
		Step5
	};

	public string Step1Message;
	public ITutorialScript.WindowPositions Step1Position;
	public string Step2Message;
	public ITutorialScript.WindowPositions Step2Position;
	public string Step3Message;
	public ITutorialScript.WindowPositions Step3Position;
	public string Step4Message;
	public ITutorialScript.WindowPositions Step4Position;
	public string Step5Message;
	public ITutorialScript.WindowPositions Step5Position;

	/// <summary>
	/// This is a deferred undo. A wrong placement in Step2 sets it, and the next Update consumes
	/// it.
	/// </summary>
	private bool state2UndoNextFrame = false;

	private State currentState;
	private TutorialMessage message;
	/// <summary>
	/// A discard sets this, so the not-matched event that comes after it is not undone. It is
	/// cleared after each not-matched event.
	/// </summary>
	private bool state2Discarded;

	//-------------------------------------------------------------
   public override void Initialize()
	{
		message = new TutorialMessage();
		LoadPrebuiltShip();

		SetupState(State.Step1);
	}
	//-------------------------------------------------------------
	private void LoadPrebuiltShip()
	{
		ShipBlueprint shipBlueprint = ShipBlueprint.LoadTutorialShip("Tutorial3");

		controller.ReplaceCurrentShip(shipBlueprint, false);
	}
	//-------------------------------------------------------------
	public override void Update()
	{
		// Checking currentState stops a pending undo from firing once Step2 has been left through
		// Next or a match.
		if (state2UndoNextFrame && currentState == State.Step2)
		{
			controller.Undo();
			state2UndoNextFrame = false;
		}
		message.Update();
	}
	//-------------------------------------------------------------
	void SetupState(State state)
	{
		switch(state)
		{
			case (State.Step1):
				SetupState1();
				break;
			case (State.Step2):
				SetupState2();
				break;
			case (State.Step3):
				SetupState3();
				break;
			case (State.Step4):
				SetupState4();
				break;
			case (State.Step5):
				SetupState5();
				break;
			// Reached only by an integer cast to State outside the five declared values.
			default:
				throw new System.Exception("Invalid state enum");
		}
	}
	//-------------------------------------------------------------
	void CleanupState(State state)
	{
		switch (state)
		{
			case (State.Step1):
				CleanupState1();
				break;
			case (State.Step2):
				CleanupState2();
				break;
			case (State.Step3):
				CleanupState3();
				break;
			case (State.Step4):
				CleanupState4();
				break;
			case (State.Step5):
				CleanupState5();
				break;
			default:
				throw new System.Exception("Invalid state enum");
		}
	}
	//-------------------------------------------------------------
	void OnNext_State1()
	{
		// Cleanup runs first so that Step1's Next handler and input block are gone before Step2
		// subscribes its own.
		CleanupState(State.Step1);
		SetupState(State.Step2);
	}
	//-------------------------------------------------------------
	void OnNext_State2()
	{
		CleanupState(State.Step2);
		SetupState(State.Step3);
	}
	//-------------------------------------------------------------
	void OnNext_State3()
	{
		CleanupState(State.Step3);
		SetupState(State.Step4);
	}
	//-------------------------------------------------------------
	void OnNext_State4()
	{
		CleanupState(State.Step4);
		SetupState(State.Step5);
	}
	//-------------------------------------------------------------
	void OnNext_State5()
	{
		CleanupState(State.Step5);

		TutorialDone();
	}
	//-------------------------------------------------------------
	void SetupState1()
	{
		currentState = State.Step1;

		message.Show(Step1Position, Step1Message, true, true);
		// The skip handler is added only here and no cleanup removes it, so it stays active
		// through every later step.
		message.OnNextPressed += OnNext_State1;
		message.OnSkippedPressed += message_OnSkippedPressed;

		gui.BlockInput = true;
	}
	//-------------------------------------------------------------
	void message_OnSkippedPressed()
	{
		Cleanup();
	}
	//-------------------------------------------------------------
	void SetupState2()
	{
		currentState = State.Step2;
		message.Show(Step2Position, Step2Message, false, true);
		message.OnNextPressed += OnNext_State2;

		gui.GetModuleButton("RocketMedium").SelectionVisible = true;
		// The target is cell (10, 8) with a Standard RocketMedium at rotation _0. Placements
		// against it are reported through the three controller events hooked below.
		controller.SetTargetModule(new Point(10, 8), new ShipModuleBlueprint("Standard", "RocketMedium", Rotation45._0));

		controller.OnModuleMatched += OnModuleMatchedState2;
		controller.OnModuleDiscarded += OnModuleDiscardedState2;
		controller.OnModuleNotMatched += OnModuleNotMatchedState2;
		// Both flags are reset on entry so that state left over from an earlier visit cannot queue
		// an undo.
		state2Discarded = false;

		state2UndoNextFrame = false;

		EnableGUIModule();
	}
	//-------------------------------------------------------------
	void OnModuleDiscardedState2(ShipModuleSB module)
	{
		state2Discarded = true;
	}
	//-------------------------------------------------------------
	void OnModuleNotMatchedState2()
	{
		// Example: a discard sets state2Discarded to true, so this call only clears it. A plain
		// wrong placement arrives with false and queues the undo.
		if (! state2Discarded)
		{
			state2UndoNextFrame = true;
		}
		state2Discarded = false;
	}
	//-------------------------------------------------------------
	void OnModuleMatchedState2()
	{
		// A correct placement advances the same way the Next button does.
		CleanupState(State.Step2);
		SetupState(State.Step3);
	}
	//-------------------------------------------------------------
	void SetupState3()
	{
		currentState = State.Step3;
		message.Show(Step3Position, Step3Message, false, true);
		// Binding a module key and pressing Next both lead to Step4 through a full cleanup of
		// Step3.
		gui.OnModuleKeyBound += OnModuleKeyBoundState3;
		message.OnNextPressed += OnNext_State3;
	}
	//-------------------------------------------------------------
	void OnModuleKeyBoundState3()
	{
		CleanupState(State.Step3);
		SetupState(State.Step4);
	}
	//-------------------------------------------------------------
	void SetupState4()
	{
		currentState = State.Step4;
		message.Show(Step4Position, Step4Message, true, true);
		message.OnNextPressed += OnNext_State4;
		gui.BlockInput = true;
	}
	//-------------------------------------------------------------
	void SetupState5()
	{
		currentState = State.Step5;
		message.Show(Step5Position, Step5Message, true, true);
		message.OnNextPressed += OnNext_State5;
		gui.BlockInput = true;
	}
	//-------------------------------------------------------------
	void CleanupState1()
	{
		gui.BlockInput = false;
		message.OnNextPressed -= OnNext_State1;
	}
	//-------------------------------------------------------------
	void CleanupState2()
	{
		message.OnNextPressed -= OnNext_State2;
		gui.GetModuleButton("RocketMedium").SelectionVisible = false;
		controller.RemoveTarget();
		controller.OnModuleMatched -= OnModuleMatchedState2;
		controller.OnModuleDiscarded -= OnModuleDiscardedState2;
		controller.OnModuleNotMatched -= OnModuleNotMatchedState2;
		// Pairs with the EnableGUIModule call made in SetupState2.
		EnableAll();
	}
	//-------------------------------------------------------------
	void CleanupState3()
	{
		gui.BlockInput = false;
		message.OnNextPressed -= OnNext_State3;
		gui.OnModuleKeyBound-= OnModuleKeyBoundState3;
	}
	//-------------------------------------------------------------
	void CleanupState4()
	{
		gui.BlockInput = false;
		message.OnNextPressed -= OnNext_State4;
	}
	//-------------------------------------------------------------
	void CleanupState5()
	{
		gui.BlockInput = false;
		message.OnNextPressed -= OnNext_State5;
	}
	//-------------------------------------------------------------
	public override void Cleanup()
	{
		// Cleans up whichever step is current, so a skip from any step removes that step's
		// handlers and input block.
		CleanupState(currentState);
		message.Hide();

		TutorialDone();
	}
}
