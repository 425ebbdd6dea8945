/*
 * Builds four-choice quiz questions as Main.Question objects, each holding the answer strings and
 * the index of the right one. GenerateQuestion is the entry point. In trivia mode it takes a
 * stored question from QuestionList, with no repeats until the pool is used up, and moves its
 * correct answer to a random slot. Otherwise it picks a math generator from a window that moves up
 * with the floor number. Numeric generators compute the right answer and call
 * GenerateRandomAnswers for nearby wrong answers, while the trig and calculus generators pick from
 * parallel prompt and answer arrays. The static GAMEMODE and NumberList are state shared by every
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestionGenerator {
    public QuestionGenerator() { }

    private const string THETA = "θ";
    private const string SQUAREROOT = "√";

    private const string CUBEROOT = "∛";
    private const string FOURTHROOT = "∜";

    // Plus/Minus sign
    private const string PLUSMINUS = "±";
    // Superscript 2
    private const string SQUARED = "²";
    // Superscript 3
    private const string CUBED = "³";
    // Superscript N
    private const string NTH = "ⁿ";
    // Multiplication symbol
    private const string MULTIPLY = "×";
    // Division symbol
    private const string DIVIDE = "∕";
    private const string INTEGRAL = "∫";
    // Alpha
    private const string ALPHA = "α";
    // Beta
    private const string BETA = "β";
    
    private static bool trivia = true;
    
    /// <summary>
    /// Game mode ids compared against GAMEMODE; GenerateQuestion only checks for GAMEMODE_TRIVIA.
    /// </summary>
    public static int GAMEMODE_TRIVIA = 0;
    public static int GAMEMODE_MATH = 1;
    public static int GAMEMODE_VOCAB = 2;
    public static int GAMEMODE_KANJI = 3;
    
    /// <summary>
    /// Starts as trivia. Because it is static, setting it changes every later GenerateQuestion
    /// call. Any value other than GAMEMODE_TRIVIA takes the math path.
    /// </summary>
    public static int GAMEMODE = GAMEMODE_TRIVIA;


    /// <summary>
    /// Trigonometric identities.
    /// </summary>
    static string[] trig1 = new string[]{
        "sin("+THETA+")", "cos("+THETA+")", "tan("+THETA+")",
        "csc("+THETA+")", "sec("+THETA+")", "cot("+THETA+")",
        "sin("+ALPHA+" + "+BETA+")", "cos("+ALPHA+" + "+BETA+")",
        "sin2"+THETA, "cos2"+THETA, "tan2"+THETA,
        "sin"+SQUARED+""+THETA, "cos"+SQUARED+""+THETA
    };

    /// <summary>
    /// Possible answers to the trigo identities.
    /// </summary>
    static string[] trig2 = new string[]{
        PLUSMINUS+SQUAREROOT+"(1 - cos"+SQUARED+"("+THETA+"))",
        PLUSMINUS+SQUAREROOT+"(1 - sin"+SQUARED+"("+THETA+"))",
        "sin("+THETA+")"+DIVIDE+"("+PLUSMINUS+SQUAREROOT+"(1 - sin"+SQUARED+"("+THETA+"))",
        "1"+DIVIDE+"("+PLUSMINUS+SQUAREROOT+"(1 - cos"+SQUARED+"("+THETA+")))",
        "1"+DIVIDE+"cos("+THETA+")",
        PLUSMINUS+SQUAREROOT+"(1-sin"+SQUARED+"("+THETA+"))"+DIVIDE+"sin("+THETA+")",
        "sin"+ALPHA+"cos"+BETA+" + cos"+ALPHA+"sin"+BETA,
        "cos"+ALPHA+"cos"+BETA+" - sin"+ALPHA+"sin"+BETA,
        "2sin"+THETA+"cos"+THETA,
        "cos"+SQUARED+""+THETA+" - sin"+SQUARED+""+THETA,
        "2tan"+THETA+" / (1 - tan"+SQUARED+""+THETA+")",
        "(1 - cos2"+THETA+") / 2",
        "(1 + cos2"+THETA+") / 2"
    };

    /// <summary>
    /// Calculus prompts that run parallel to calc2: the answer to calc1[i] is calc2[i], so the two
    /// arrays must keep the same order and length.
    /// </summary>
    static string[] calc1 = new string[]{
        INTEGRAL+"sin(x)dx = ", INTEGRAL+"e"+NTH+"dn = ",
        INTEGRAL+"a"+NTH+"dn = ", INTEGRAL+"ln(x)dx = ",
        INTEGRAL+"x"+SQUARED+"dx = ",
        "32 d "+DIVIDE+" dx = ", "ln(x) d "+DIVIDE+" dx = ",
        "arcsin(x) d "+DIVIDE+" dx = ",
        "arctan(x) d "+DIVIDE+" dx = "
    };

    /// <summary>
    /// Answers for calc1, matched by index; entries at other indices serve as wrong answers.
    /// </summary>
    static string[] calc2 = new string[]{
        "-cos(x) + c", "e"+NTH+" + c",
        "a"+NTH+" "+DIVIDE+" ln(a)", "x ln(x) - x + c",
        "(x"+CUBED+" "+DIVIDE+" 3) + c",
        "0", "1 "+DIVIDE+" x", "1 / "+SQUAREROOT+"(1 - x"+SQUARED+")",
        "1 / (1 + x"+SQUARED+")"
    };

    /// <summary>
    /// Draws a trivia question index without replacement. The pool is refilled with every index
    /// once it is empty, so each question is shown once per cycle before any repeats.
    /// </summary>
    static int GetQuestionIndex() 
    {
        if (NumberList.Count == 0) {
            FillList();
        }
        // Unity's integer Random.Range excludes the upper bound, so this is a valid position in
        // the list; removing it keeps it from coming up again in this cycle.
        int randIndex = Random.Range(0, NumberList.Count);
        int question = NumberList[randIndex];
        NumberList.RemoveAt(randIndex);
        return question;
    }

    /// <summary>
    /// Indices of trivia questions not yet used in the current cycle; GetQuestionIndex consumes it
    /// and FillList refills it.
    /// </summary>
    static List<int> NumberList = new List<int>();

    /// <summary>
    /// Fills the list with the indices of all trivia questions
    /// </summary>
    static void FillList()
    {
        // Clearing first makes sure a refill never holds duplicate indices.
        NumberList.Clear();
        for (int i = 0; i < QuestionList.questions.Length; i++) {
            NumberList.Add(i);
        }
    }

    /// <summary>
    /// Checks if the string array includes a string with a certain value
    /// </summary>
    /// <param name="arr"></param> array up for searching
    /// <param name="item"></param> the string to be searched for
    /// <returns></returns> true if the string is in the array, false if otherwise
    public static bool IsInArray(string[] arr, string item) 
    {
        // Compares with string ==, which checks content, and keeps scanning after a match;
        // unfilled null slots never equal a non-null item.
        bool inArray = false;
        for(int i = 0; i < arr.Length; i++) {
            if(arr[i] == item) {
                inArray = true;
            }
        }

        return inArray;
    }

    /// <summary>
    /// Builds four answers with the correct one at the given index and random wrong ones in the range
    /// </summary>
    public static string[] GenerateRandomAnswers(int answer, int answerIndex, int min, int max)
    {
        string[] answers = new string[4];
        // Clamps only the lower bound, so wrong answers are never negative; max stays exclusive
        // because Random.Range on ints excludes it.
        min = Mathf.Max(0, min);
        // The correct answer is placed before the wrong ones are drawn, so the duplicate check
        // below also rejects draws equal to it.
        answers[answerIndex] = answer.ToString();
        int tries = 0;

        for (int i = 0; i < 4; i++) {
            if (i != answerIndex) {
                int wrong = Random.Range(min, max);
                tries = 0;
                // Redraws while the value already appears among the answers, up to ten times;
                // after that the last draw is kept whether or not it repeats.
                while (IsInArray(answers, wrong.ToString()) && tries < 10) {
                    wrong = Random.Range(min, max);
                    tries++;
                }
                answers[i] = wrong.ToString();
            }
        }

        return answers;
    }

    static Main.Question GenerateMulDivQuestion(int floor)
    {
        string question;
        string[] answer;
        int correctAnswer;
        // Random.Range on floats, compared with 0.5, picks multiplication or division with roughly
        // even odds.
        bool multiplication = Random.Range(0.0f, 1.0f) > 0.5f;
        int behind = 100;
        int ahead = floor <= 1 ? 10 : 10;

        // num1 falls in 10..99 and num2 in 1..9, since the integer upper bounds are exclusive.
        int num1 = Random.Range(10, behind);
        int num2 = Random.Range(1, ahead);

        int productInt = num1 * num2;

        if (multiplication) {
            question = num1 + " * " + num2;
        } else {
            // Division is shown as product / num1, so it always divides exactly and the answer is
            // num2; for example, 12 and 7 give "84 / 12" with answer 7.
            question = productInt + " / " + num1;
        }

        correctAnswer = Random.Range(0, 4);
        if (multiplication) {
            answer = GenerateRandomAnswers(productInt, correctAnswer, productInt - 20, productInt + 20);
        } else {
            // Wrong answers come from [num2 - 20, num2 + 20), lowered to start at 0 by
            // GenerateRandomAnswers; for num2 = 7 that is 0..26.
            answer = GenerateRandomAnswers(num2, correctAnswer, num2 - 20, num2 + 20);
        }

        Main.Question quest = new Main.Question(question, answer, correctAnswer);
        return quest;
    }

    /// <summary>
    /// Multiplies r terms counting down from n, giving n·(n-1)·…·(n-r+1). For example, Factorial(6,
    /// 3) = 6·5·4 = 120; r = 0 gives 1.
    /// </summary>
    public static int Factorial(int n, int r)
    {
        int factorial = 1;

        for (int i = 0; i < r; i++) {
            factorial = factorial * (n - i);
        }

        Debug.Log("n:" + n + ", r:" + r + " :: " + factorial);
        return factorial;
    }

    /// <summary>
    /// Uses all n terms, giving n!; Factorial(0) is 1 because the loop does not run.
    /// </summary>
    public static int Factorial(int n)
    {
        return Factorial(n, n);
    }

    static Main.Question GenerateAddSubQuestion(int floor)
    {
        string question;
        string[] answer;
        int correctAnswer;
        bool addition = Random.Range(0.0f, 1.0f) > 0.5f;
        // Floors 1 and below use operands 10..99, and higher floors use 10..999.
        int behind = floor <= 1 ? 100 : 1000;
        int sumInt;

        int num1 = Random.Range(10, behind);
        int num2 = Random.Range(10, behind);

        sumInt = num1 + num2;

        if (addition) {
            question = num1 + " + " + num2;
        } else {
            // Subtraction is shown as sum minus num1, so the answer is num2 and is never negative.
            question = sumInt + " - " + num1;
        }

        correctAnswer = Random.Range(0, 4);

        if (addition) {
            answer = GenerateRandomAnswers(sumInt, correctAnswer, sumInt - 20, sumInt + 20);
        } else {
            answer = GenerateRandomAnswers(num2, correctAnswer, num2 - 20, num2 + 20);
        }


        Main.Question quest = new Main.Question(question, answer, correctAnswer);

        return quest;
    }

    static Main.Question GenerateThreeSumQuestion(int floor) 
    {
        string question;
        string[] answer;
        int correctAnswer;


        // Each addend is 1..99, so the sum ranges from 3 to 297.
        int num1 = Random.Range(1, 100);
        int num2 = Random.Range(1, 100);
        int num3 = Random.Range(1, 100);
        int sumInt = num1 + num2 + num3;

        question = num1 + " + " + num2 + " + " + num3;

        correctAnswer = Random.Range(0, 4);

        answer = GenerateRandomAnswers(sumInt, correctAnswer, sumInt - 20, sumInt + 20);
        Main.Question quest = new Main.Question(question, answer, correctAnswer);

        return quest;
    }

    private static string ReplaceSymbols(string input)
    {
        string cur = input.Replace("@THETA", THETA);
        cur = cur.Replace("@SQUAREROOT", SQUAREROOT);
        cur = cur.Replace("@CUBEROOT", CUBEROOT);
        cur = cur.Replace("@PLUSMINUS", PLUSMINUS);
        cur = cur.Replace("@SQUARED", SQUARED);
        cur = cur.Replace("@CUBED", CUBED);
        cur = cur.Replace("@MULTIPLY", MULTIPLY);
        cur = cur.Replace("@DIVIDE", DIVIDE);
        cur = cur.Replace("@ALPHA", ALPHA);
        cur = cur.Replace("@BETA", BETA);
        cur = cur.Replace("@NTH", NTH);
        cur = cur.Replace("@INTEGRAL", INTEGRAL);
        return cur;
    }

    static Main.Question GenerateTrigIdenQuestion(int floor) 
    {
        string question;
        string[] outList;
        int correctAnswer;
        // Picks four distinct indices: index1 is the question and the other three supply wrong
        // answers. The loops finish because trig1 has more than four entries.
        int index1 = Random.Range(0, trig1.Length);
        int index2 = index1;
        int index3 = index1;
        int index4 = index1;

        while (index2 == index1) {
            index2 = Random.Range(0, trig1.Length);
        }

        while (index3 == index1 || index3 == index2) {
            index3 = Random.Range(0, trig1.Length);
        }

        while (index4 == index1 || index4 == index2 || index4 == index3) {
            index4 = Random.Range(0, trig1.Length);
        }

        // Counts wrong-answer slots as they fill. Only three slots are not the correct one, so it
        // takes the values 1, 2 and 3 in turn.
        int outId = 1;

        question = ReplaceSymbols(trig1[index1]);
        outList = new string[4];
        correctAnswer = Random.Range(0, outList.Length);

        for (int i = 0; i < outList.Length; i++) {
            if (i == correctAnswer) {
                // trig2 runs parallel to trig1, so the same index gives the matching identity.
                outList[i] = ReplaceSymbols(trig2[index1]);
            } else {
                switch (outId) {
                case 1:
                    outList[i] = ReplaceSymbols(trig2[index2]);
                    break;
                case 2:
                    outList[i] = ReplaceSymbols(trig2[index3]);
                    break;
                case 3:
                    outList[i] = ReplaceSymbols(trig2[index4]);
                    break;
                default:
                    outList[i] = ReplaceSymbols(trig2[index2]);
                    break;
                }
                outId++;
            }
        }
        Main.Question quest = new Main.Question(question, outList, correctAnswer);

        return quest;
    }

    static Main.Question GenerateCalcInteQuestion(int floor) {
        string question;
        string[] outList;
        int correctAnswer;
        // Same distinct-index selection as the trig generator, over calc1's nine prompts.
        int index1 = Random.Range(0, calc1.Length);
        int index2 = index1;
        int index3 = index1;
        int index4 = index1;

        while (index2 == index1) {
            index2 = Random.Range(0, calc1.Length);
        }
        
        while (index3 == index1 || index3 == index2) {
            index3 = Random.Range(0, calc1.Length);
        }
        
        while (index4 == index1 || index4 == index2 || index4 == index3) {
            index4 = Random.Range(0, calc1.Length);
        }
        
        int outId = 1;
        
        question = ReplaceSymbols(calc1[index1]);
        outList = new string[4];
        correctAnswer = Random.Range(0, outList.Length);
        
        for (int i = 0; i < outList.Length; i++) {
            if (i == correctAnswer) {
                outList[i] = ReplaceSymbols(calc2[index1]);
            } else {
                switch (outId) {
                case 1:
                    outList[i] = ReplaceSymbols(calc2[index2]);
                    break;
                case 2:
                    outList[i] = ReplaceSymbols(calc2[index3]);
                    break;
                case 3:
                    outList[i] = ReplaceSymbols(calc2[index4]);
                    break;
                default:
                    outList[i] = ReplaceSymbols(calc2[index2]);
                    break;
                }
                outId++;
            }
        }
        
        Main.Question quest = new Main.Question(question, outList, correctAnswer);
        return quest;
    }

    static Main.Question GenerateTwoWorkersQuestion(int floor)
    {
        string question;
        string[] outList;
        int correctAnswer;

        int ITER = 30;
        int[,] pairs = new int[ITER, 2];
        int pairCount = 0;

        // Collects ordered pairs a ≠ b in 2..29 whose float quotient ab/(a+b) has no fractional
        // part, stopping at 30 pairs in loop order. For example, (3, 6) gives 18/9 = 2, and (6, 3)
        // is stored as well.
        for(float a = 2; a < ITER; a++) {
            for (float b = 2; b < ITER; b++) {
                float temp = (a * b) / (a + b);
                if (temp % 1 == 0 && a != b && pairCount < ITER) {
                    pairs[pairCount, 0] = (int)a;
                    pairs[pairCount, 1] = (int)b;
                    pairCount++;
                }
            }
        }

        // pairCount caps the draw at the pairs actually found, so unfilled rows of the array are
        // never read.
        int index = Random.Range(0, pairCount);
        int num1 = pairs[index, 0];
        int num2 = pairs[index, 1];

        question = "("+num1+" "+MULTIPLY+" "+num2+") "+DIVIDE+" ( "+num1+"+"+num2+" ) =";
        question = ReplaceSymbols(question);
        // Integer division is exact here because the pair was chosen so the quotient is whole.
        int div = (num1 * num2) / (num1 + num2);

        int ans1 = div;
        int ans2 = div;
        int ans3 = div;

        // Wrong answers are div plus an offset in [-div+1, div+1], so they lie in 1..2·div+1. No
        // pair gives div below 2, which leaves at least three distinct values besides div and lets
        // each loop end.
        while(ans1 == div) {
            ans1 = div + Random.Range(-div + 1, div + 2);
        }

        while (ans2 == div || ans2 == ans1) {
            ans2 = div + Random.Range(-div+1, div + 2);

        }

        while (ans3 == div || ans3 == ans1 || ans3 == ans2) {
            ans3 = div + Random.Range(-div + 1, div + 2);
        }
        int index2 = 1;
        outList = new string[4];
        correctAnswer = Random.Range(0, outList.Length);

        for (int i = 0; i < outList.Length; i++) {
            if (i == correctAnswer) {
                outList[i] = div.ToString();
            } else {
                switch (index2) {
                case 1:
                    outList[i] = ans1.ToString();
                    break;
                case 2:
                    outList[i] = ans2.ToString();
                    break;
                case 3:
                    outList[i] = ans3.ToString();
                    break;
                default:
                    outList[i] = ans3.ToString();
                    break;
                }
                index2++;
            }
        }

        Main.Question quest = new Main.Question(question, outList, correctAnswer);

        return quest;
    }

    static Main.Question GenerateRangeSum(int floor) {
        string question;
        string[] outList;
        int correctAnswer;

        // bound1 is 6..19 and bound2 is its negative shifted by an offset in -4..3. The loop keeps
        // only offsets whose size is at least 2, so bound2 is always negative.
        int bound1 = Random.Range(6, 20);
        int bound2 = -bound1 + Random.Range(-4, 4);

        while(Mathf.Abs(bound2 + bound1) < 2) {
            bound2 = -bound1 + Random.Range(-4, 4);
        }

        int sum = 0;

        // Values from -k to k cancel, so only the side that reaches further contributes. For
        // example, bound1 = 10 and bound2 = -7 leave 8 + 9 + 10 = 27; if the negative side is
        // longer, those terms are subtracted.
        if (bound1 > Mathf.Abs(bound2)) {
            for (int i = Mathf.Abs(bound2) + 1; i <= bound1; i++) {
                sum += i;
            }
        } else {
            for (int i = bound1+1; i <= Mathf.Abs(bound2); i++) {
                sum -= i;
            }
        }

        question = "What is the sum of all the integers between " + bound2 + " and " + bound1 + ", inclusive?";

        correctAnswer = Random.Range(0, 4);
        outList = GenerateRandomAnswers(sum, correctAnswer, sum - 20, sum + 20);
        Main.Question quest = new Main.Question(question, outList, correctAnswer);

        return quest;
    }

    static Main.Question GeneratePermCombo(int floor) {
        // Picks one of four scenarios, 0..3. maxNum is 5..9, numbers is 3..4, and select is 1..99.
        int index = Random.Range(0, 4);
        string question;
        string[] outList;
        int correctAnswer;
        int maxNum = Random.Range(5, 10);
        int numbers = Random.Range(3, 5);
        int answerInt = 0;
        int select = Random.Range(1, 100);

        switch (index) {
        case 0:
            question = "The numbers 1 through " + maxNum + " can be used as digits for a PIN number.  Allowing for " + numbers + " digits, how many combinations are possible?";
            // PINs allow repeated digits, so the count is maxNum to the power numbers; for
            // example, 9 and 4 give 6561. Mathf.Pow works in float and the result is cast to int.
            answerInt = (int)Mathf.Pow(maxNum, numbers);
            break;
        case 1:
            if (select < 50) {
                question = "Scraps of paper with the numbers 1 through " + maxNum + " are placed in a bag.  If " + numbers
                    + " scraps are retrieved, how many outcomes are possible?";
                // Order matters and there is no replacement, so the falling product n·(n-1)·… over
                // numbers terms applies; for example, 6 scraps taking 3 gives 120.
                answerInt = Factorial(maxNum, numbers);
            } else {
                question = "You have " + maxNum + " trophies to display in a row on a shelf.  In how many different orders can the trophies be arranged?";
                answerInt = Factorial(maxNum);
            }
            break;
        case 2:
            question = "There are " + maxNum + " pizza toppings available, and " + numbers + " may be selected.  How many sets of toppings are possible?";
            // Combinations with repetition, (n+k-1)! / (k!·(n-1)!). For example, 5 toppings
            // choosing 3 gives 7!/(3!·4!) = 5040/144 = 35. The largest factorial used is 12!,
            // which fits in an int.
            answerInt = Factorial(maxNum + numbers - 1) / ( Factorial(numbers) * Factorial(maxNum - 1) );
            break;
        case 3:
            question = "There are " + maxNum + " tennis players on the court.  How many 2 player teams can be made?";
            // Factorial(n, n-2) is n!/2!, and dividing by (n-2)! leaves n choose 2; for example, 5
            // players give 60/6 = 10 teams.
            answerInt = Factorial(maxNum, maxNum - 2) / Factorial(maxNum - 2);
            break;
        default:
            question = "Permutations of n = " + maxNum + ", r = " + numbers + ", repetitions permitted?";
            answerInt = (int)Mathf.Pow(maxNum, numbers);
            break;
                
        }
        Debug.Log(answerInt);
        correctAnswer = Random.Range(0, 4);
        outList = GenerateRandomAnswers(answerInt, correctAnswer, answerInt - 20, answerInt + 20);
        Main.Question quest = new Main.Question(question, outList, correctAnswer);

        return quest;
    }

    static Main.Question GenerateSumQuestion(int floor) {
        string question;
        string[] outList;
        int correctAnswer;
        int end = Random.Range(8, 20);
        // Gauss's formula n(n+1)/2 with end in 8..19; for example, end = 10 gives 55.
        int sum = (end * (end + 1)) / 2;
        question = "What is the sum of integers between 1 and " + end + "?";
        Debug.Log(sum);
        correctAnswer = Random.Range(0, 4);
        outList = GenerateRandomAnswers(sum, correctAnswer, sum - 20, sum + 20);
        Main.Question quest = new Main.Question(question, outList, correctAnswer);

        return quest;
    }

    static Main.Question GenerateProbabilityQuestion(int floor) {
        string question;
        string[] outList;
        int correctAnswer;
        int maxNum = Random.Range(4, 11);
        int side = Random.Range(0, 100);
        // The answer is the value drawn before scaling. Flipping a coin 2n times gives n heads on
        // average, and rolling a die 6n times gives n sixes, so either branch's answer is sum.
        int sum = maxNum;
        if (side < 50) {
            maxNum *= 2;
            question = "If a coin is flipped " + maxNum + " times, how many times will it land face up on average?";
        } else {
            maxNum *= 6;
            question = "If you roll one six sided die " + maxNum + " times, how many times will it show six on average?";
        }

        Debug.Log(sum);
        correctAnswer = Random.Range(0, 4);
        outList = GenerateRandomAnswers(sum, correctAnswer, sum - 20, sum + 20);
        Main.Question quest = new Main.Question(question, outList, correctAnswer);

        return quest;
    }

    /// <summary>
    /// Generate a random question based off of the current floor
    /// </summary>
    /// <param name="floor"></param>
    /// <returns></returns>
    public static Main.Question GenerateQuestion(int floor)
    {
        Main.Question q;
        int index;
        string oldCorrect;

        // Trivia mode returns a stored question and never reaches the math generators below.
        if (GAMEMODE == GAMEMODE_TRIVIA) {
            q = QuestionList.questions[GetQuestionIndex()];
            index = Random.Range(0, 4);

            // Swaps the correct answer with the one at a random slot and then updates
            // CorrectAnswer; if the slot is already the correct one, nothing moves.
            oldCorrect = q.Answer[q.CorrectAnswer];
            q.Answer[q.CorrectAnswer] = q.Answer[index];
            q.Answer[index] = oldCorrect;
            q.CorrectAnswer = index;

            return q;
        }

        // The upper bound is exclusive, so rand comes from a window of up to two values ending
        // just below the floor, clamped to 2..11. For example, floor 1 gives only 1, floor 5 gives
        // 3 or 4, and floor 12 gives only 10.
        int rand = Random.Range(Mathf.Max(1, floor-2), Mathf.Clamp(floor, 2, 11));

        if (rand == 1) {
            return GenerateAddSubQuestion(floor);
        }
        else if (rand == 2) {
            return GenerateThreeSumQuestion(floor);
        } else if (rand == 3) {
            return GenerateMulDivQuestion(floor);
        } else if (rand == 4) {
            return GenerateTrigIdenQuestion(floor);
        } else if (rand == 5) {
            return GenerateRangeSum(floor);
        } else if (rand == 6) {
            return GenerateTwoWorkersQuestion(floor);
        } else if (rand == 7) {
            return GeneratePermCombo(floor);
        } else if (rand == 8) {
            return GenerateSumQuestion(floor);
        } else if (rand == 9) {
            return GenerateProbabilityQuestion(floor);
        } else {
            // Any rand of 10 or more falls through to the calculus question.
            return GenerateCalcInteQuestion(floor);
        }
    }
}
