/*
 * Plays the game through a Session by feeding it text commands (wait, press, hold, click) and
 * checks the state on s.main, the tagged scene objects and the text that Run returns, in which
 * labels and buttons appear as lines such as label "1F". Each test builds a new Session at the
 * title, and helpers bring it to a known point: Play reaches floor 1, WalkToPole opens a question,
 * TakeExit moves to the next floor and RunOutOfLamp reaches the end state. AssertFloor checks a
 * floor's layout against the DungeonManager and the tagged objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game and the engine stand-in keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the game, played through the start's scene and commands.</summary>
public class GameTests
{
    /// <summary>
    /// Clicks at the title's two mode buttons; the math button sits 70 pixels below the trivia
    /// button.
    /// </summary>
    const string TriviaMode = "click 400 320", MathMode = "click 400 390";

    /// <summary>From the title into floor 1, with the opening dialog closed unless told otherwise.</summary>
    static Session Play(bool closeDialog = true)
    {
        Session s = new Session();
        // Waits past the title's first second, during which input is ignored, before pressing to
        // start.
        s.Run("wait 1.5");
        s.Run("press Z");
        s.Run("wait 2.5");
        s.Run(TriviaMode);
        s.Run("wait 2.5");
        // Passing false leaves the opening dialog up, so a test can check that input is blocked
        // while it shows.
        if (closeDialog)
        {
            s.Run("press Z");
            s.Run("wait 1");
        }
        return s;
    }

    /// <summary>Walks onto the question pole next to the start cell.</summary>
    static void WalkToPole(Session s)
    {
        // The player starts at world (2, 2); a pole at (4, 2) lies to the right, and otherwise the
        // helper takes it to lie above.
        bool right = GameObject.FindGameObjectsWithTag("Prop").Any(p => p.transform.position.x == 4 && p.transform.position.z == 2);
        s.Run(right ? "hold RightArrow 0.6" : "hold UpArrow 0.6");
    }

    /// <summary>Sets the player on the exit and plays until the next floor has faded out.</summary>
    static void TakeExit(Session s)
    {
        Vector3 exit = GameObject.FindGameObjectsWithTag("Finish")[0].transform.position;
        // Moves the player straight onto the first Finish-tagged object, at height 0, instead of
        // walking there.
        s.main.playerContainer.position = new Vector3(exit.x, 0, exit.z);
        s.Run("wait 1.5");
    }

    /// <summary>Escape, then input closes the dialogs until the end state comes.</summary>
    static void RunOutOfLamp(Session s)
    {
        s.Run("press Escape");
        // Up to four rounds of waiting and pressing Z close the dialogs, and the loop stops early
        // once End is the active state.
        for (int i = 0; i < 4 && s.main.ActiveState != s.main.End; i++)
        {
            s.Run("wait 1.1");
            s.Run("press Z");
        }
    }

    static List<GameObject> FloorObjects()
    {
        // Every floor object carries one of these three tags, so AssertFloor can count them all
        // together.
        return new[] { "Obstacle", "Finish", "Prop" }.SelectMany(GameObject.FindGameObjectsWithTag).ToList();
    }

    /// <summary>
    /// Checks that the start cell's type forms one connected region, found by a breadth-first flood
    /// fill, and that the exit, the object count and the poles agree with the DungeonManager.
    /// </summary>
    static void AssertFloor(DungeonManager dm, int startX, int startY)
    {
        int floor = dm.Cells[startX, startY].Type;
        // Cell (0, 0) must be of another type than the start, so the region cannot be the whole
        // grid.
        Assert.NotEqual(floor, dm.Cells[0, 0].Type);
        HashSet<(int, int)> seen = new HashSet<(int, int)> { (startX, startY) };
        Queue<(int, int)> queue = new Queue<(int, int)>(seen);
        while (queue.Count > 0)
        {
            (int x, int y) = queue.Dequeue();
            // Visits the four neighbours; seen.Add returns false for a cell already reached, so
            // each cell is queued once.
            foreach ((int nx, int ny) in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) })
                if (nx >= 0 && ny >= 0 && nx < dm.DungeonFloorWidth && ny < dm.DungeonFloorHeight && dm.Cells[nx, ny].Type == floor && seen.Add((nx, ny)))
                    queue.Enqueue((nx, ny));
        }
        // Every cell of the start's type was reached, so the floor has no separate pockets.
        Assert.Equal(dm.Cells.Cast<DungeonManager.Tile>().Count(c => c.Type == floor), seen.Count);

        Assert.Contains(dm.Nodes, n => n.X == dm.EndPos.x && n.Y == dm.EndPos.y);
        Assert.False(dm.EndPos.x == startX && dm.EndPos.y == startY);
        // One object per grid cell plus one per entry of dm.Objects.
        Assert.Equal(dm.DungeonFloorWidth * dm.DungeonFloorHeight + dm.Objects.Count, FloorObjects().Count);
        GameObject[] poles = GameObject.FindGameObjectsWithTag("Prop");
        Assert.NotEmpty(poles);
        foreach (GameObject pole in poles)
            Assert.Contains(dm.Paths, p => p.X * dm.TileSize == pole.transform.position.x && p.Y * dm.TileSize == pole.transform.position.z);
    }

    [Fact]
    public void TitleIgnoresInputInItsFirstSecondThenMathModeStartsFloorOne()
    {
        Session s = new Session();
        // Z pressed half a second in does not open the mode options.
        s.Run("wait 0.5");
        s.Run("press Z");
        s.Run("wait 1.2");
        Assert.False(s.main.showQuestionOptions);

        s.Run("press Z");
        // A second press, after the first second, shows both mode buttons.
        string options = s.Run("wait 2.5");
        Assert.Contains("button \"Trivia Mode\"", options);
        Assert.Contains("button \"Math Mode\"", options);

        s.Run(MathMode);
        string game = s.Run("wait 2");
        Assert.Equal(QuestionGenerator.GAMEMODE_MATH, QuestionGenerator.GAMEMODE);
        Assert.Same(s.main.Game, s.main.ActiveState);
        Assert.Contains("label \"1F\"", game);
    }

    [Fact]
    public void AFloorIsOneMazeWithPolesOnPassagesAndTheNextReplacesIt()
    {
        Session s = Play();
        DungeonManager dm = s.main.DM;
        AssertFloor(dm, 1, 1);

        // Objects of floor 1 are kept so that the test can check they leave the scene once floor 2
        // is built.
        List<GameObject> first = FloorObjects();
        int endX = (int)dm.EndPos.x, endY = (int)dm.EndPos.y;
        TakeExit(s);

        Assert.Equal(2, s.main.floorNumber);
        // The new floor is built around the old exit cell, which becomes its start.
        AssertFloor(dm, endX, endY);
        Assert.All(first, g => Assert.DoesNotContain(g, Engine.scene));
    }

    [Fact]
    public void ArrowKeysSteerThePlayerExceptDuringADialogOrAQuestion()
    {
        Session s = Play(closeDialog: false);
        Transform player = s.main.playerContainer;
        s.Run("hold LeftArrow 0.5");
        // With the opening dialog still up, holding left leaves the player at x = 2.
        Assert.Equal(2, player.position.x);

        s.Run("press Z");
        s.Run("hold LeftArrow 0.3");
        Assert.True(player.position.x < 2);
        Assert.Equal(2, player.position.z);
        // Turning forward (0, 0, 1) by the player's rotation gives a negative x, so the player
        // faces left.
        Assert.True((player.rotation * new Vector3(0, 0, 1)).x < 0);

        WalkToPole(s);
        Assert.True(s.main.questionActive);
        s.Run("wait 1");
        Vector3 held = player.position;
        // While a question is up, holding down moves the player by less than 0.001.
        s.Run("hold DownArrow 0.5");
        Assert.Equal(held.x, player.position.x, 0.001);
        Assert.Equal(held.z, player.position.z, 0.001);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AnAnswerChangesTheCountsAndTheLampOnceFadedInThenThePoleDissolves(bool right)
    {
        Session s = Play();
        WalkToPole(s);
        Assert.True(s.main.questionActive);
        GameObject pole = s.main.CurrentQuestionObject;
        Main.Question question = s.main.CurrentQuestion;
        Assert.Equal(4, question.Answer.Length);
        // A wrong pick is the next index round four, so a correct index of 3 picks 0.
        int answer = right ? question.CorrectAnswer : (question.CorrectAnswer + 1) % 4;
        // The click lands 10 pixels below the top of the chosen button.
        string click = "click 400 " + (s.main.AnswerButton[answer].y + 10);

        s.Run(click);
        Assert.True(s.main.questionActive);
        // The first click, right as the question opens, counts nothing while the question fades
        // in.
        Assert.Equal(0, s.main.Correct + s.main.Incorrect);

        s.Run("wait 1");
        // Starting half a unit inside either bound, a right answer must end at LampChargeMax and a
        // wrong one at 0.
        s.main.LampCharge = right ? s.main.LampChargeMax - 0.5f : 0.5f;
        s.Run(click);
        Assert.False(s.main.questionActive);
        Assert.Equal(right ? 1 : 0, s.main.Correct);
        Assert.Equal(right ? 0 : 1, s.main.Incorrect);
        Assert.Equal(right ? s.main.LampChargeMax : 0, s.main.LampCharge);

        s.Run("wait 1.5");
        Assert.Contains(pole, Engine.scene);
        s.Run("wait 1");
        // The pole still stands 1.5 seconds after the answer and is gone a second later.
        Assert.DoesNotContain(pole, Engine.scene);
    }

    [Fact]
    public void TheExitRaisesTheFloorAddsChargeAndStartsTheNextFloorThere()
    {
        Session s = Play();
        s.main.LampCharge = 2;
        Vector3 exit = GameObject.FindGameObjectsWithTag("Finish")[0].transform.position;
        TakeExit(s);

        Assert.Equal(2, s.main.floorNumber);
        // Taking the exit raises the charge from 2 to about 3.
        Assert.Equal(3, s.main.LampCharge, 0.05);
        Assert.Equal(exit.x, s.main.playerContainer.position.x, 0.1);
        Assert.Equal(exit.z, s.main.playerContainer.position.z, 0.1);
        // Waiting 0 seconds only reads the current screen text.
        Assert.Contains("label \"2F\"", s.Run("wait 0"));
    }

    [Fact]
    public void EscapeRunsTheLampOutThenGameOverShowsTheCounts()
    {
        Session s = Play();
        EndManager end = Engine.scene.Select(g => g.GetComponent<EndManager>()).First(e => e != null);
        // The end scene's wall and ladder pieces stay inactive during play and are active on game
        // over.
        Assert.All(end.endWall.Concat(end.endLadder), piece => Assert.False(piece.gameObject.activeSelf));
        s.main.Correct = 3;
        s.main.Incorrect = 2;

        s.Run("press Escape");
        Assert.Contains("Oh, the lamp's run out!", s.Run("wait 0.5"));
        RunOutOfLamp(s);
        string over = s.Run("wait 1");

        Assert.Same(s.main.End, s.main.ActiveState);
        Assert.Contains("label \"Game Over\"", over);
        // The counts read correct / incorrect / floor, here 3, 2 and floor 1.
        Assert.Contains("label \"3 / 2 / 1F\"", over);
        Assert.All(end.endWall.Concat(end.endLadder), piece => Assert.True(piece.gameObject.activeSelf));
    }

    [Fact]
    public void GameOverRestartsTwoFloorsDownOrReturnsToTheTitle()
    {
        Session s = Play();
        s.main.floorNumber = 5;
        RunOutOfLamp(s);
        // Losing on floor 5 offers a restart two floors down, at 3F.
        Assert.Contains("button \"Restart at 3F\"", s.Run("wait 2.5"));
        s.Run("click 400 400");
        s.Run("wait 1.2");
        Assert.Same(s.main.Game, s.main.ActiveState);
        Assert.Equal(3, s.main.floorNumber);
        // A restart refills the lamp to LampChargeInitial.
        Assert.Equal(s.main.LampChargeInitial, s.main.LampCharge);

        RunOutOfLamp(s);
        Assert.Contains("button \"Return to Title\"", s.Run("wait 2.5"));
        // Clicks the second button, 60 pixels below the restart button.
        s.Run("click 400 460");
        string title = s.Run("wait 2");
        Assert.Same(s.main.Title, s.main.ActiveState);
        Assert.Contains("label \"press to start\"", title);
    }

    [Fact]
    public void EOpensAndClosesTheDialog()
    {
        Session s = Play();
        s.Run("press E");
        Assert.True(s.main.dialogActive);
        // While the dialog is open, its text is shown as a label.
        Assert.Contains("label \"" + s.main.gui.DialogText + "\"", s.Run("wait 1"));
        s.Run("press E");
        Assert.False(s.main.dialogActive);
    }
}
