/*
 * Checks QuestionGenerator's questions by working out from each question's text what the answer
 * should be and comparing it with the marked answer. Private static fields (the trig and calculus
 * lists and NumberList) are read by reflection. Trivia tests clear NumberList first, since it
 * carries state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The rules of the questions that the poles ask.</summary>
public class QuestionGeneratorTests
{
    static string[] List(string name)
    {
        // Reads a non-public static string array of QuestionGenerator by its field name.
        return (string[])typeof(QuestionGenerator).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    static long Fact(int n)
    {
        long f = 1;
        for (int i = 2; i <= n; i++)
            f *= i;
        return f;
    }

    /// <summary>The kind of a math question and its answer, worked out from its text.</summary>
    static (string, string) Expected(string q)
    {
        // Trig and calculus questions are looked up in their list, and the answer is the entry at
        // the same index of the paired list.
        int index = Array.IndexOf(List("trig1"), q);
        if (index >= 0)
            return ("trig", List("trig2")[index]);
        index = Array.IndexOf(List("calc1"), q);
        if (index >= 0)
            return ("calculus", List("calc2")[index]);

        // All integers in the text, in order, a leading minus sign included.
        int[] n = Regex.Matches(q, @"-?\d+").Select(m => int.Parse(m.Value)).ToArray();
        if (q.Contains("PIN"))
            return ("pin", ((long)Math.Pow(n[1], n[2])).ToString());
        if (q.Contains("Scraps"))
            return ("scraps", (Fact(n[1]) / Fact(n[1] - n[2])).ToString());
        if (q.Contains("trophies"))
            return ("trophies", Fact(n[0]).ToString());
        if (q.Contains("pizza"))
            return ("pizza", (Fact(n[0] + n[1] - 1) / (Fact(n[1]) * Fact(n[0] - 1))).ToString());
        if (q.Contains("tennis"))
            return ("tennis", (n[0] * (n[0] - 1) / 2).ToString());
        if (q.Contains("coin"))
            return ("coin", (n[0] / 2).ToString());
        if (q.Contains("die"))
            return ("die", (n[0] / 6).ToString());
        if (q.Contains("all the integers"))
            return ("range sum", Enumerable.Range(n[0], n[1] - n[0] + 1).Sum().ToString());
        if (q.StartsWith("What is the sum"))
            return ("sum", Enumerable.Range(1, n[1]).Sum().ToString());
        // Keyword checks come before the plain operators, and × is tested before *, so each kind
        // is matched only by its own text.
        if (q.Contains("×"))
            return ("two workers", (n[0] * n[1] / (n[0] + n[1])).ToString());
        if (n.Length == 3)
            return ("three sum", n.Sum().ToString());
        if (q.Contains("*"))
            return ("multiply", (n[0] * n[1]).ToString());
        if (q.Contains("/"))
            return ("divide", (n[0] / n[1]).ToString());
        if (q.Contains("+"))
            return ("add", (n[0] + n[1]).ToString());
        // Text matching none of the checks above is taken as subtraction.
        return ("subtract", (n[0] - n[1]).ToString());
    }

    [Fact]
    public void MathQuestionsOfEveryFloorMarkTheRightAnswer()
    {
        QuestionGenerator.GAMEMODE = QuestionGenerator.GAMEMODE_MATH;
        HashSet<string> kinds = new HashSet<string>();
        for (int floor = 1; floor <= 12; floor++)
        {
            for (int i = 0; i < 200; i++)
            {
                Main.Question q = QuestionGenerator.GenerateQuestion(floor);
                (string kind, string answer) = Expected(q.QuestionText);
                kinds.Add(kind);
                Assert.Equal(4, q.Answer.Length);
                Assert.True(answer == q.Answer[q.CorrectAnswer], kind + ": " + q.QuestionText + " marks " + q.Answer[q.CorrectAnswer] + ", not " + answer);
            }
        }
        // Twelve floors with 200 draws each must reach all 17 kinds that Expected can return.
        Assert.Equal(17, kinds.Count);
    }

    [Fact]
    public void TrigAnswersOfCscSecAndCotFollowFromSinAndCos()
    {
        string[] questions = List("trig1"), answers = List("trig2");
        // Spaces are removed so the answers can be compared as plain text built with the ∕ sign.
        string Answer(string f) => answers[Array.IndexOf(questions, f + "(θ)")].Replace(" ", "");
        Assert.Equal("1∕(" + Answer("sin") + ")", Answer("csc"));
        Assert.Equal("1∕cos(θ)", Answer("sec"));
        Assert.Equal(Answer("cos") + "∕sin(θ)", Answer("cot"));
    }

    [Fact]
    public void TriviaGivesEveryEntryOnceBeforeAnyAgainAndKeepsTheMarkedAnswer()
    {
        QuestionGenerator.GAMEMODE = QuestionGenerator.GAMEMODE_TRIVIA;
        ((List<int>)typeof(QuestionGenerator).GetField("NumberList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        // Marked answer texts are saved first, so a shuffle that moves the answers must move
        // CorrectAnswer with them.
        Dictionary<Main.Question, string> marked = QuestionList.questions.ToDictionary(q => q, q => q.Answer[q.CorrectAnswer]);
        HashSet<Main.Question> seen = new HashSet<Main.Question>();
        for (int i = 0; i < QuestionList.questions.Length; i++)
        {
            Main.Question q = QuestionGenerator.GenerateQuestion(1);
            Assert.True(seen.Add(q));
            Assert.Equal(marked[q], q.Answer[q.CorrectAnswer]);
        }
        // Once every entry has been given, the next draw repeats one of them.
        Assert.Contains(QuestionGenerator.GenerateQuestion(1), seen);
    }

    [Fact]
    public void RandomAnswersHoldTheAnswerAtItsIndexAndNoneBelowZero()
    {
        for (int index = 0; index < 4; index++)
        {
            for (int i = 0; i < 50; i++)
            {
                // Bounds are the answer 3 minus and plus 20; every answer must still parse to a
                // value from 0 to 22.
                string[] answers = QuestionGenerator.GenerateRandomAnswers(3, index, 3 - 20, 3 + 20);
                Assert.Equal("3", answers[index]);
                Assert.All(answers, a => Assert.InRange(int.Parse(a), 0, 22));
            }
        }
    }

    [Fact]
    public void FactorialOfNAndRIsNFactorialOverNMinusRFactorial()
    {
        // 7 · 6 · 5 = 210, r = 0 gives 1, and the one-argument form is 5! = 120.
        Assert.Equal(210, QuestionGenerator.Factorial(7, 3));
        Assert.Equal(1, QuestionGenerator.Factorial(7, 0));
        Assert.Equal(120, QuestionGenerator.Factorial(5));
    }
}
