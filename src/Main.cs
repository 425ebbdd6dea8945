/*
 * Drives the game as a three-state machine (title, in-game, end), where Main.Update runs only the
 * active state's Update each frame. ChangeState creates each state object on first use, keeps it,
 * sets the camera mode and calls the state's Start, so states are reset rather than rebuilt. All
 * states use Main's public fields as their common store: fade filter, lamp charge, floor number,
 * dialog and question flags, and the GUI rectangles that Start sizes from the screen. Each state
 * steps through numbered substates, usually fading in, running until a condition holds, then
 * fading out before it hands over.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	public const int TITLE = 1;
	public const int GAME = 2;
	public const int END = 3;

	/// <summary>
	/// Actual screen size divided by the base layout size, used in Start to scale font sizes; a
	/// base width of 800 on a 1600-wide screen gives 2.
	/// </summary>
	public float screenWidthRatio;
	public float screenHeightRatio;
	
	public float screenBaseWidth;
	public float screenBaseHeight;

	public DungeonManager DM;

	public State ActiveState;
	public TitleState Title;
	public GameState Game;
	public EndState End;
	
	public Transform playerContainer;
	public Player player;
	public Light playerLight;

	public FadeFilter fadeFilter;
	public Cam cam;
	public TitlePrefab titlePrefab;
	public EndPrefab endPrefab;
	public Light titleLight;
	
	/// <summary>
	/// Set when the player container enters a Finish trigger; GameState then moves to the next
	/// floor and clears it.
	/// </summary>
	public bool endReached;
	public int floorNumber;

	/// <summary>
	/// Player reads these flags, with endReached and LampCharge, to freeze movement; dialogActive
	/// also pauses lamp drain in GameState.
	/// </summary>
	public bool dialogActive;
	public bool questionActive;
	public bool questionAnswered;
	
	public Rect QuestionLabel;
	
	public Rect[] AnswerButton;
	
	public Rect FloorNumberLabel;
	public Rect TitleLabel;
	public GUIContent FloorNumberContent;
	
	public GUIStyle AnswerStyle;
	public GUIStyle QuestionStyle;
	public GUIStyle FloorNumberStyle;
	public GUIStyle TitleStyle;
	public GUIStyle DialogStyle;

	public GuiManager gui;
	
	public static KeyCode KEY_ENTER = KeyCode.Z;
	public static KeyCode KEY_EXIT = KeyCode.Escape;
	public static KeyCode KEY_LEFT = KeyCode.LeftArrow;
	public static KeyCode KEY_UP = KeyCode.UpArrow;
	public static KeyCode KEY_RIGHT = KeyCode.RightArrow;
	public static KeyCode KEY_DOWN = KeyCode.DownArrow;
	
	public int Correct;
	public int Incorrect;
	
	/// <summary>
	/// Charge starts at LampChargeInitial, drains by LampDrain per second during play, gains 1 per
	/// cleared floor up to LampChargeMax, and sets the player light's target brightness.
	/// </summary>
	public float LampCharge;
	public float LampDrain;
	public float LampChargeInitial;
	public float LampChargeMax;
	
	public Transform QuestionParticle;

	/// <summary>
	/// Screen point that Player's touch and mouse steering measure from, in the bottom-left origin
	/// that Input positions use.
	/// </summary>
	public Vector2 touchCenter;

	public Texture dialogTexture;
	
	public Question CurrentQuestion;
	public GameObject CurrentQuestionObject;
	
	/// <summary>
	/// Two option rectangles that TitleState slides up from below the screen and back down, with
	/// the second kept Screen.height/8 under the first.
	/// </summary>
	public Rect[] questionOptionRect;
	public bool showQuestionOptions;
	public bool questionOptionsChosen;
	public float questionOptionsOffset;
	
	void Start () {
		screenWidthRatio = Screen.width / screenBaseWidth;
		screenHeightRatio = Screen.height / screenBaseHeight;
		
		// Title is built before ChangeState, so the TITLE case reuses it and its Start runs twice
		// at launch: once from the constructor, once from ChangeState.
		Title = new TitleState(this);
		
		ChangeState(TITLE);
		
		QuestionLabel = new Rect(10, Screen.height/8f, Screen.width-20, Screen.height/3f);
		
		FloorNumberLabel = new Rect(20, 10, Screen.width-20, 25);
		
		TitleLabel = new Rect(20, 20, Screen.width-20, Screen.height-20);
		
		AnswerButton = new Rect[4];
		AnswerButton[0] = new Rect(50, Screen.height*4f/8f, Screen.width-100, Screen.height/16f);
		AnswerButton[1] = new Rect(50, Screen.height*5f/8f, Screen.width-100, Screen.height/16f);
		AnswerButton[2] = new Rect(50, Screen.height*6f/8f, Screen.width-100, Screen.height/16f);
		AnswerButton[3] = new Rect(50, Screen.height*7f/8f, Screen.width-100, Screen.height/16f);
		
		questionOptionRect = new Rect[2];
		questionOptionRect[0] = new Rect(50, Screen.height*4f/8f, Screen.width-100, Screen.height/16f);
		questionOptionRect[1] = new Rect(50, Screen.height*5f/8f, Screen.width-100, Screen.height/16f);
		
		// Sizes are scaled in place, so running this twice would scale them twice; size 14 at
		// ratio 2 becomes 28. FloorNumberStyle follows the height ratio, the rest follow width.
		FloorNumberStyle.fontSize = (int)(FloorNumberStyle.fontSize*screenHeightRatio);
		QuestionStyle.fontSize = (int)(QuestionStyle.fontSize*screenWidthRatio);
		AnswerStyle.fontSize = (int)(AnswerStyle.fontSize*screenWidthRatio);
		DialogStyle.fontSize = (int)(DialogStyle.fontSize*screenWidthRatio);
		TitleStyle.fontSize = (int)(TitleStyle.fontSize*screenWidthRatio);
		
		gui.EndRightStyle.fontSize = (int)(gui.EndRightStyle.fontSize*screenWidthRatio);
		gui.EndLeftStyle.fontSize = (int)(gui.EndLeftStyle.fontSize*screenWidthRatio);
		gui.EndRectStyle.fontSize = (int)(gui.EndRectStyle.fontSize*screenWidthRatio);
		gui.EndRectStyle.padding.top = (int)(gui.EndRectStyle.padding.top*screenHeightRatio);
		gui.EndButtonStyle.fontSize = (int)(gui.EndButtonStyle.fontSize*screenWidthRatio);
		
		touchCenter = new Vector2(Screen.width/2, Screen.height*1/4f);
		
		// GUI rects put the origin at the top left, so y is flipped from touchCenter; the
		// crosshair is a Screen.width/8 square centred on it. On 800x600, touchCenter is (400,150)
		// and the rect is (350, 400, 100, 100).
		gui.crosshairRect = new Rect(touchCenter.x-(Screen.width*1/16f), Screen.height-touchCenter.y-(Screen.width*1/16f),
									 Screen.width*1/8f, Screen.width*1/8f);
	}

	void Update () {
		ActiveState.Update();
	}
	
	/// <summary>
	/// Each state is created once and kept, so later entries reuse the same object and rely on its
	/// Start to reset it. Unknown codes fall back to Title without changing the camera mode.
	/// </summary>
	public void ChangeState(int StateCode) {
		switch(StateCode) {
			case TITLE:
				if(Title == null) {
					Title = new TitleState(this);
				}
				ActiveState = Title;
				cam.SetCamMode(cam.CAM_TITLE);
				break;
			
			case GAME:				
				if(Game == null) {
					Game = new GameState(this);
				}
				ActiveState = Game;
				cam.SetCamMode(cam.CAM_GAME);
				break;
				
			case END:				
				if(End == null) {
					End = new EndState(this);
				}
				ActiveState = End;
				cam.SetCamMode(cam.CAM_END);
				break;
			
			default:
				ActiveState = Title;
				break;
		}
		// Runs on every switch, even right after a constructor has already called Start.
		ActiveState.Start();
	}
	
	public void GenerateQuestion() {
		CurrentQuestion = QuestionGenerator.GenerateQuestion(floorNumber);
	}
	
	#region Question
	public class Question {
		public string QuestionText;
		public string[] Answer;
		public int CorrectAnswer;
		
		public Question(string qt, string[] ans, int ca) {
			QuestionText = qt;
			Answer = ans;
			CorrectAnswer = ca;
		}
	}
	#endregion
	
	
	#region State definitions
	/// <summary>
	/// Base for the three states: main points at the owning Main, Start runs on entry and Update
	/// runs every frame while the state is active.
	/// </summary>
	public abstract class State {
		
		protected Main main;
		
		public abstract void Start();
		public abstract void Update();
	}
	
	/// <summary>
	/// Substates: 1 fades in, 2 waits for input, 3 fades out and places the options below the
	/// screen, 4 slides the options in and out and then starts the game.
	/// </summary>
	public class TitleState : State {
		
		int SUBSTATE1 = 0;
		int SUBSTATE2 = 1;
		int SUBSTATE3 = 2;
		int SUBSTATE4 = 3;
		int CURRSUBSTATE;
		float titleTime;
		/// <summary>
		/// In substate 2, input is ignored until titleTime passes this many seconds.
		/// </summary>
		float titleTimeMin = 1;
		
		#region Constructor
		public TitleState(Main m) {
			main = m;
			Start();
		}
		#endregion
		
		#region Start
		public override void Start() {
			CURRSUBSTATE = SUBSTATE1;
			
			main.titlePrefab.gameObject.SetActive(true);
			
			main.endPrefab.gameObject.SetActive(false);
			
			// Light off and fade colour fully opaque, so the following FadeIn starts from a
			// covered screen.
			main.playerLight.intensity = 0.0f;
			main.fadeFilter.fadeColor.a = 1.0f;
			
			main.playerContainer.position = new Vector3(10,10,10);
			
			main.showQuestionOptions = false;
			main.questionOptionsChosen = false;
			
			titleTime = 0;
		}
		#endregion

		#region Update
		public override void Update() {
			
			// A new random intensity in [1.0, 1.1] each frame makes the title light flicker.
			main.titleLight.intensity = Random.Range(1.0f, 1.1f);
			
			if(CURRSUBSTATE == SUBSTATE1) {
				if(main.fadeFilter.FadeIn()) {
					CURRSUBSTATE = SUBSTATE2;
				}
			}
			
			else if(CURRSUBSTATE == SUBSTATE2) {
				
				titleTime += Time.deltaTime;
				
				// A held mouse button or any touch counts, not only a fresh press.
				if(Input.GetKeyDown(Main.KEY_ENTER) || Input.touchCount > 0 || Input.GetMouseButton(0)) {
				
					if(titleTime > titleTimeMin){
						CURRSUBSTATE = SUBSTATE3;
					}
				}
			}
			
			else if(CURRSUBSTATE == SUBSTATE3) {
				if(main.fadeFilter.FadeOut()) {
					CURRSUBSTATE = SUBSTATE4;
					
					main.showQuestionOptions = true;
					main.questionOptionsChosen = false;
					// Options start just below the screen: on a 600-high screen the rects are 37.5
					// high, so the offset is 637.5.
					main.questionOptionsOffset = Screen.height + main.questionOptionRect[0].height;
					
					main.questionOptionRect[0].y = main.questionOptionsOffset;
					main.questionOptionRect[1].y = main.questionOptionsOffset + Screen.height/8f;
					
					main.questionOptionsOffset += Time.deltaTime;
				}
			}
			
			else if(CURRSUBSTATE == SUBSTATE4) {
				// Hidden options mean the slide-out is done, so the game starts.
				if(!main.showQuestionOptions) {
					main.ChangeState(Main.GAME);	
				}
				
				else if(main.questionOptionsOffset > Screen.height/2f) {
					
					// Eased slide-in: speed is five times the distance above mid-screen plus 10
					// pixels per second, so at 637.5 on a 600 screen it moves at 1697.5 px/s and
					// slows as it nears 300.
					main.questionOptionsOffset -= Time.deltaTime*Mathf.Abs(((main.questionOptionsOffset - Screen.height/2f)*5)+10);
					
					main.questionOptionRect[0].y = main.questionOptionsOffset;
					main.questionOptionRect[1].y = main.questionOptionsOffset + Screen.height/8f;
				}
				
				else if(!main.questionOptionsChosen) {
					
					// At or past mid-screen the options are pinned there until one is chosen.
					main.questionOptionsOffset = Screen.height/2f;
					
					main.questionOptionRect[0].y = main.questionOptionsOffset;
					main.questionOptionRect[1].y = main.questionOptionsOffset + Screen.height/8f;
				}
				
				// questionOptionsChosen is not set anywhere in this state; once true, the options
				// move down at a speed based on the gap to 1.5 screen heights and are hidden after
				// they pass Screen.height.
				if(main.questionOptionsChosen) {
					
					main.questionOptionsOffset += Time.deltaTime*Mathf.Abs(((Screen.height*1.5f - main.questionOptionsOffset)*5)+10);
					
					main.questionOptionRect[0].y = main.questionOptionsOffset;
					main.questionOptionRect[1].y = main.questionOptionsOffset + Screen.height/8f;

					if(main.questionOptionsOffset > Screen.height) {
						main.showQuestionOptions = false;
					}
				}
				
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Substates: 1 fades in, 2 is play (dialogs, lamp drain, exit checks), 3 fades out to the next
	/// floor, 4 fades out to the end screen.
	/// </summary>
	public class GameState : State {
		
		int SUBSTATE1 = 1;
		int SUBSTATE2 = 2;
		int SUBSTATE3 = 3;
		int SUBSTATE4 = 4;
		int CURRSTATE = 0;
		
		float dialogTimer;
		float dialogTimerMax = 1;
		
		bool openingDialogDone = false;
		bool closingDialogDone = false;
		
		#region Constructor
		public GameState(Main m) {
			main = m;
			Start();
		}
		#endregion
		
		#region Start
		public override void Start() {
			CURRSTATE = SUBSTATE1;			
			
			main.titlePrefab.gameObject.SetActive(false);
			main.endPrefab.gameObject.SetActive(false);
			
			main.endReached = false;
			
			main.questionActive = false;
			// Each entry restarts the run at floor 1 with zero score and a fresh lamp; EndState's
			// restart overwrites floorNumber after this runs.
			main.floorNumber = 1;
			
			main.Correct = 0;
			main.Incorrect = 0;
			
			main.LampCharge = main.LampChargeInitial;
			
			openingDialogDone = false;
			closingDialogDone = false;
			
			dialogTimer = 0;
			
			main.DM.GenerateFloor(1,1);
		}
		#endregion
		
		#region Update
		public override void Update () {
			
			UpdateLightStrength();
			
			if(CURRSTATE == SUBSTATE1) {
				if(main.fadeFilter.FadeIn()) {
					CURRSTATE = SUBSTATE2;
				}
			}
			
			else if(CURRSTATE == SUBSTATE2) {
				// Called every frame during play so the screen fades back in, because substate 3
				// returns here straight after a fade-out.
				main.fadeFilter.FadeIn();
				
				// The opening line shows once per run; openingDialogDone stays true across floors.
				if(!openingDialogDone) {
					if(!main.dialogActive) {
						dialogTimer = 0f;
						main.dialogActive = true;
						
						// The integer Random.Range excludes its upper bound, so cases 0 to 6 are
						// all reachable.
						switch(Random.Range(0, 7)) {
							case 0:
								main.gui.DialogText = "I heard there's a great mushroom recipe book somewhere here...";
								break;
							case 1:
								main.gui.DialogText = "There should be a nice astrophysics section somewhere...";
								break;
							case 2:
								main.gui.DialogText = "Hopefully there'll be something useful in here...";
								break;
							case 3:
								main.gui.DialogText = "There's no one here... That means the books are free, right?";
								break;
							case 4:
								main.gui.DialogText = "Well, the entrance was easy to find.  The exit should be nearby...";
								break;
							case 5:
								main.gui.DialogText = "Oh wow, these books haven't been touched for ages... Till now";
								break;
							case 6:
								main.gui.DialogText = "Where am I?  Gods almighty... I'm not going to die in this dump!";
								break;
						}
						
						main.dialogTexture = main.gui.PlayerCutin;
					}
					
					else {
						// A dialog stays up at least dialogTimerMax seconds before input can close
						// it.
						dialogTimer += Time.deltaTime;
						
						if(Input.GetMouseButtonDown(0) || Input.touchCount > 0 || Input.GetKeyDown(Main.KEY_ENTER)) {
							if(dialogTimer > dialogTimerMax) {
								main.dialogActive = false;
								openingDialogDone = true;
							}
						}
					}
				}
				
				// The lamp drains only when no dialog is open, and Mathf.Max stops it at exactly 0
				// so the equality test below matches; a charge of 3 with drain 0.1 lasts 30
				// seconds.
				if(!main.dialogActive){
					main.LampCharge = Mathf.Max(main.LampCharge - (main.LampDrain * Time.deltaTime), 0);
				}
				
				// Escape empties the lamp, which ends the run through the closing dialog.
				if(Input.GetKeyDown(KEY_EXIT)) {
					main.LampCharge = 0.0f;
				}
				
				if(main.LampCharge == 0.0f) {
					if(!closingDialogDone) {
						if(!main.dialogActive) {
							dialogTimer = 0f;
							main.dialogActive = true;
							// Clearing questionActive drops any open question when the lamp runs
							// out.
							main.questionActive = false;
							main.gui.DialogText = "Oh, the lamp's run out!  I had better get out of here...";
							main.dialogTexture = main.gui.PlayerCutin2;
						}
					
						else {
							dialogTimer += Time.deltaTime;
							
							if(Input.GetMouseButtonDown(0) || Input.touchCount > 0 || Input.GetKeyDown(Main.KEY_ENTER)) {
								if(dialogTimer > dialogTimerMax) {
									main.dialogActive = false;
									closingDialogDone = true;
								}
							}
						}
					}
					
					else {
						CURRSTATE = SUBSTATE4;
					}
				}
				
				// Checked after the lamp test, so reaching the exit in the same frame overrides
				// the move to substate 4.
				if(main.endReached) {
					CURRSTATE = SUBSTATE3;
				}
			}
			
			else if(CURRSTATE == SUBSTATE3){
				if(main.fadeFilter.FadeOut()) {
					main.floorNumber++;
					// Each cleared floor adds back 1 charge, capped at LampChargeMax.
					main.LampCharge = Mathf.Min(main.LampCharge + 1, main.LampChargeMax);
					main.DM.Restart();
					main.endReached = false;
					CURRSTATE = SUBSTATE2;
				}
			}
			
			else if(CURRSTATE == SUBSTATE4) {
				if(main.fadeFilter.FadeOut()) {
					main.DM.ClearDungeon();
					main.ChangeState(Main.END);
				}
			}
		}
		#endregion

		/// <summary>
		/// Moves the light up to 1 intensity per second toward charge*1.5/LampChargeMax, then
		/// clamps it to 0..1. Any charge above two thirds of the max gives full light; with max 10
		/// and charge 4 the target is 0.6.
		/// </summary>
		void UpdateLightStrength() {
			if(main.playerLight.intensity < (main.LampCharge*1.5f)/main.LampChargeMax) {
				main.playerLight.intensity += Time.deltaTime;
			}
			else if(main.playerLight.intensity > (main.LampCharge*1.5f)/main.LampChargeMax) {
				main.playerLight.intensity -= Time.deltaTime;
			}

			main.playerLight.intensity = Mathf.Clamp(main.playerLight.intensity, 0, 1);
		}
	}
	
	/// <summary>
	/// Fades in, then sets stateChangeReady after stateTimerMax seconds. Update never picks the
	/// go-to-title or restart substates on its own, so those run only when the public CURRSTATE is
	/// assigned.
	/// </summary>
	public class EndState : State {
		
		const int SUBSTATE1 = 1;
		const int SUBSTATE2 = 2;
		public const int SUBSTATE_GOTOTITLE = 3;
		public const int SUBSTATE_RESTARTGAME = 4;
		
		public float stateTimer = 0.0f;
		public float stateTimerMax = 2.0f;
		
		public int CURRSTATE;
		
		public bool stateChangeReady;
		
		#region Constructor
		public EndState(Main m) {
			main = m;
			Start();
		}
		#endregion

		#region Start
		public override void Start() {
			stateTimer = 0;
			CURRSTATE = SUBSTATE1;
			
			stateChangeReady = false;
			
			main.endPrefab.gameObject.SetActive(true);
		}
		#endregion
		
		#region Update
		public override void Update() {
			switch(CURRSTATE) {
				case SUBSTATE1:
					if(main.fadeFilter.FadeIn()) {
						CURRSTATE = SUBSTATE2;
					}
					break;
					
				case SUBSTATE2:
				
					stateTimer += Time.deltaTime;
					
					if(stateTimer > stateTimerMax) {
						stateChangeReady = true;
					}
					break;
					
				case SUBSTATE_GOTOTITLE:
					if(main.fadeFilter.FadeOut()) {
						main.ChangeState(Main.TITLE);
					}
					break;
				
				case SUBSTATE_RESTARTGAME:
					if(main.fadeFilter.FadeOut()) {
						// A restart resumes two floors back but never below 1: floor 5 gives 3,
						// floor 2 gives 1. It is computed before ChangeState because
						// GameState.Start resets floorNumber to 1, and it is written back
						// afterward.
						int rf = Mathf.Max(main.floorNumber - 2, 1);
						main.ChangeState(Main.GAME);
						main.floorNumber = rf;
					}
					break;
			}
		}
		#endregion
	}
	#endregion
}
