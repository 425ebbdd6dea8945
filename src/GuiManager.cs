/*
 * Draws the immediate-mode interface for Main's active state and writes player choices back into
 * Main. In Game it slides a portrait cut-in and shows the floor label, crosshair, lamp meter and
 * dialog. It also runs the current question, whose answer changes score and lamp charge. Title
 * shows the mode choice or the title text. End shows results and, once allowed, buttons that set
 * End's next substate.
 */
using UnityEngine;

public class GuiManager : MonoBehaviour
{
    public Main main;

    public Color GuiColor, EndColor, DialogColor, FullColor;

    //Cutin
    public Texture PlayerCutin, PlayerCutin2;
    public Rect PlayerCutinRect;
    public float PlayerCutinRestPosition;
    public float CutinSpeed;
    public float CutinScale;

    //Dialog textbox what you say 
    public Texture DialogBackTexture;
    public Rect DialogRect;
    public string DialogText;

    //Lamp Meter
    public Rect LampRect;
    public Texture LampMeterTexture;
    public Texture LampMeterBackTexture;
    private float LampWidth;

    //Crosshair
    public Texture crosshairTexture;
    public Rect crosshairRect;

    //End Text
    public Rect EndRect;
    public GUIStyle EndRectStyle;
    public Rect EndLeftText, EndRightText;

    public Rect EndTitleButtonRect, EndRestartButtonRect;

    public GUIStyle EndLeftStyle;
    public GUIStyle EndRightStyle;
    public GUIStyle EndButtonStyle;

    void FadeGui(float start, float end, float duration)
    {
        for(float t = 0.0f; t < 1.0f; t += Time.deltaTime/duration)
        {
            GuiColor.a = Mathf.Lerp(start, end, t);
        }
        GuiColor.a = end;
    }

    void Start()
    {
        GuiColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        EndColor = new Color(1f, 1.0f, 1.0f, 1.0f);
        FullColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        DialogColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        //Cutin
        PlayerCutinRect.Set(-Screen.height, (Screen.height/4f), (Screen.height*3)/4f, (Screen.height*3)/4f);
        // Scaling by width turns the inspector value into cut-in widths per second.
        CutinSpeed *= PlayerCutinRect.width;
        PlayerCutinRestPosition = -Screen.height/4f;

        #region Geometry

        float w1_10  = Screen.width * .1f;
        float w3_25  = Screen.width * .12f;
        float w19_50 = Screen.width * .38f;
        float w1_2   = Screen.width * .5f;
        float w4_5   = Screen.width * .8f;
        float h3_50  = Screen.height* .06f;
        float h1_10  = Screen.height* .10f;
        float h1_5   = Screen.height* .20f;
        float h1_2   = Screen.height* .50f;
        float h13_20 = Screen.height* .65f;
        float h3_4   = Screen.height* .75f;

        #endregion

        DialogRect = new Rect(0, (Screen.height*3)/4f, Screen.width, (Screen.height*1)/6f);

        EndRect = new Rect(w1_10, h1_10, w4_5, h1_2);
        EndLeftText = new Rect(w3_25, h1_5, w19_50, h1_2);
        EndRightText = new Rect(w1_2, h1_5, w19_50, h1_2);
        EndRestartButtonRect = new Rect(w1_10, h13_20, w4_5, h3_50);
        EndTitleButtonRect = new Rect(w1_10, h3_4, w4_5, h3_50);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.E)) {
            main.dialogActive = !main.dialogActive;
        }
    }

    void OnGUI()
    {
        //Cutin
        if(main.dialogTexture) {
            GUI.DrawTexture(PlayerCutinRect,main.dialogTexture);
        }

        if(main.ActiveState == main.Game)
        {
            //Dialog Cutin Texture
            if(main.dialogActive) {
                // The cut-in slides right to its rest position while dialog is on, and back to
                // -width when off, clamped at each end. Its starting x is left of -width, so it
                // stays off-screen until dialog first opens.
                if(PlayerCutinRect.x < PlayerCutinRestPosition) {
                    PlayerCutinRect.x += Time.deltaTime * CutinSpeed;
                    
                    if(PlayerCutinRect.x > PlayerCutinRestPosition) {
                        PlayerCutinRect.x = PlayerCutinRestPosition;
                    }
                }
            } else {
                if(PlayerCutinRect.x > -PlayerCutinRect.width) {
                    PlayerCutinRect.x -= Time.deltaTime * CutinSpeed;
                    if(PlayerCutinRect.x < -PlayerCutinRect.width) {
                        PlayerCutinRect.x = -PlayerCutinRect.width;
                    }
                }
            }

            #region Floor Number

            if(main.FloorNumberContent == null) {
                main.FloorNumberContent = new GUIContent();
            }

            main.FloorNumberContent.text = main.floorNumber + "F";

            GUI.Label(main.FloorNumberLabel, main.FloorNumberContent, main.FloorNumberStyle);

            #endregion

            #region Crosshair

            GUI.DrawTexture(crosshairRect, crosshairTexture);

            #endregion

            #region Lamp Meter

            // Target fill is the charge fraction of the screen width minus 10-pixel margins. The
            // shown width eases 5% of the gap per OnGUI call, and OnGUI can run several times a
            // frame.
            float desiredWidth = (Screen.width - 20) * (main.LampCharge/main.LampChargeMax);

            if(LampWidth - desiredWidth > 5) {
                LampWidth = Mathf.Lerp(LampWidth, desiredWidth, 0.05f);
            } else if(LampWidth - desiredWidth < 5) {
                LampWidth = Mathf.Lerp(LampWidth, desiredWidth, 0.05f);
            }

            // The meter sits just under the floor label by measuring its height: a 1-pixel back
            // line, then a 3-pixel fill over it.
            LampRect.Set(10f, main.FloorNumberLabel.y + main.FloorNumberStyle.CalcHeight(main.FloorNumberContent,Screen.width), Screen.width-20, 1f);
            GUI.DrawTexture(LampRect, LampMeterBackTexture);
            
            LampRect.Set(10f, main.FloorNumberLabel.y + main.FloorNumberStyle.CalcHeight(main.FloorNumberContent,Screen.width), LampWidth, 3f);
            GUI.DrawTexture(LampRect, LampMeterTexture);
            #endregion

            #region Dialog 
            if(main.dialogActive) {
                // Dialog fades at 1.5 per second, clamped to 0..1. GUI.color is then set to
                // GuiColor so the question panel below uses its own fade.
                DialogColor.a = Mathf.Min(1, DialogColor.a + Time.deltaTime * 1.5f);
            } else {
                DialogColor.a = Mathf.Max(0, DialogColor.a - Time.deltaTime * 1.5f);
            }
            
            GUI.color = DialogColor;
            GUI.Label(DialogRect, DialogText, main.DialogStyle);
            GUI.color = GuiColor;

            #endregion

            #region Question
            if(main.questionActive)
            {
                // The panel fades in at one per second, and the clamp lets alpha reach exactly 1.
                if(GuiColor.a < 1){
                    GuiColor.a += Time.deltaTime;
                    if(GuiColor.a > 1) {
                        GuiColor.a = 1;
                    }
                }

                GUI.Label(main.QuestionLabel, main.CurrentQuestion.QuestionText, main.QuestionStyle);

                // Answer i uses AnswerButton[i], so AnswerButton needs at least as many rects as
                // the question has answers.
                for(int i = 0; i < main.CurrentQuestion.Answer.Length; i++)
                {
                    if(GUI.Button(main.AnswerButton[i], main.CurrentQuestion.Answer[i], main.AnswerStyle))
                    {
                        // Clicks count only when the panel is fully opaque, so a press during the
                        // fade-in is ignored.
                        if(GuiColor.a == 1)
                        {
                            GameObject obj;
                            // A particle spawns for either answer and is coloured by correctness.
                            // It is placed at the question object and moved one unit along its
                            // local z.
                            obj = (GameObject)Instantiate(main.QuestionParticle.gameObject);

                            if(i == main.CurrentQuestion.CorrectAnswer)
                            {
                                // A right answer adds one to Correct and one lamp charge, capped
                                // at LampChargeMax. A wrong one adds to Incorrect and removes one
                                // charge, floored at 0.
                                main.Correct++;

                                main.LampCharge += 1;
                                if(main.LampCharge > main.LampChargeMax) {
                                    main.LampCharge = main.LampChargeMax;
                                }

                                ((QuestionParticle)obj.GetComponent("QuestionParticle")).SetColorType(true);
                            }
                            else
                            {
                                main.Incorrect++;
                                main.LampCharge -= 1;

                                if(main.LampCharge < 0) {
                                    main.LampCharge = 0;
                                }
                                ((QuestionParticle)obj.GetComponent("QuestionParticle")).SetColorType(false);
                            }
                            
                            // Clearing questionActive hands drawing to the fade-out branch below,
                            // and the question object is marked hidden.
                            main.questionActive = false;

                            Vector3 vec = main.CurrentQuestionObject.transform.position;
                            obj.transform.position = vec;
                            obj.transform.Translate(0f, 0f, 1f);

                            (main.CurrentQuestionObject.GetComponent(typeof(Question)) as Question).questionVisible = false;
                        }
                    }
                }
            }
            else if(GuiColor.a > 0)
            {
                // The same question stays drawn while it fades out. Its buttons still render, but
                // their clicks are ignored.
                GuiColor.a -= Time.deltaTime;

                GUI.Label(main.QuestionLabel, main.CurrentQuestion.QuestionText, main.QuestionStyle);

                for(int i = 0; i < main.CurrentQuestion.Answer.Length; i++)
                {
                    GUI.Button(main.AnswerButton[i], main.CurrentQuestion.Answer[i], main.AnswerStyle);
                }

                if(GuiColor.a < 0) {
                    GuiColor.a = 0;
                }
            }
            #endregion
        }
        else if(main.ActiveState == main.Title)
        {
            if(main.showQuestionOptions) {
                GUI.depth = -2;

                // Both buttons are tested on each call. Either one sets questionOptionsChosen and
                // the static QuestionGenerator.GAMEMODE.
                if(GUI.Button(main.questionOptionRect[0], "Trivia Mode", main.AnswerStyle)) {
                    main.questionOptionsChosen = true;
                    QuestionGenerator.GAMEMODE = QuestionGenerator.GAMEMODE_TRIVIA;
                } if(GUI.Button(main.questionOptionRect[1], "Math Mode", main.AnswerStyle)) {
                    main.questionOptionsChosen = true;
                    QuestionGenerator.GAMEMODE = QuestionGenerator.GAMEMODE_MATH;
                }
                
            } else {
                GUI.depth = 0;

                GUIContent content = new GUIContent("the\nWandering\nArchive");
                
                GUI.Label(main.TitleLabel, content, main.TitleStyle);
                // TitleStyle is shared, so the font is shrunk for the subtitle and prompt, then
                // restored to t. Otherwise each call would shrink it further.
                int t = main.TitleStyle.fontSize;
                
                Rect r = new Rect(main.TitleLabel);
                r.y += main.TitleStyle.CalcHeight(content, Screen.width);
                
                main.TitleStyle.fontSize = (int)(t * .25f);

                GUI.Label(r, "NORTHGATE 2014", main.TitleStyle);

                main.TitleStyle.fontSize = (int)(t * .4f);
                
                GUI.Label(new Rect(main.TitleLabel) {y = Screen.height - 100}, "press to start", main.TitleStyle);
                main.TitleStyle.fontSize = t;
            }
        }
        else if(main.ActiveState == main.End)
        {
            GUI.color = FullColor;
            
            GUI.Label(EndRect, "Game Over", EndRectStyle);
            
            GUI.Label(EndLeftText, "Correct:\n\nIncorrect:\n\nLast Floor Reached:", EndLeftStyle);
            GUI.Label(EndRightText, main.Correct + "\n\n" + main.Incorrect + "\n\n" + main.floorNumber + "F", EndRightStyle);

            // Alpha rises once stateTimer passes 90% of stateTimerMax. Example: max 10 and timer
            // 9.5 give 0.5, and a timer of 10 gives 1.
            EndColor.a = Mathf.Clamp(main.End.stateTimer - main.End.stateTimerMax * 0.9f, 0, 1);

            GUI.color = EndColor;
            if(main.End.stateChangeReady)
            {
                // The label shows two floors below the last one, never under 1: floor 5 gives 3F,
                // floor 2 gives 1F. A click only sets the End substate.
                if(GUI.Button(EndRestartButtonRect, "Restart at " + (Mathf.Max(main.floorNumber-2, 1)) + "F", EndButtonStyle)) {
                    main.End.CURRSTATE = Main.EndState.SUBSTATE_RESTARTGAME;
                }
                
                if(GUI.Button(EndTitleButtonRect, "Return to Title", EndButtonStyle)) {
                    main.End.CURRSTATE = Main.EndState.SUBSTATE_GOTOTITLE;
                }
            }

            GUI.color = FullColor;
        }
    }
}
