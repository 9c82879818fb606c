/*
 * Turns an infix arithmetic string into a postfix token queue using an operator stack. Numbers go
 * straight to _postfixTokens, while operators wait on _operators until a later operator, a closing
 * bracket or the end of input moves them over. ProcessToken scans one character at a time and
 * keeps the previous token in preOperator, so it can tell a sign from a subtraction; it also folds
 * "%" into the last number and pairs brackets. Multiplication and division go through
 * ProcessTokenOperatorPrecedenceFirst, which moves a waiting ×/÷ out first so that equal operators
 * run left to right.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SolleZa.Common
{
    public class ProCalculator : Calculator
    {
        /// <summary>
        /// Returns the first run of digits and dots found anywhere from startIndex on, or an empty
        /// string. The match need not start at startIndex, so callers either check that it does or
        /// rely on the character there being a digit. For "12+3.5" with startIndex 3 it returns
        /// "3.5".
        /// </summary>
        protected string GetDigitString(string expression, int startIndex)
        {
            string digitString = "";
            const string reStr = @"[\d\.]+";
            MatchCollection mc = new Regex(reStr, RegexOptions.IgnoreCase).Matches(expression.Substring(startIndex));
            if (mc.Count > 0 && !string.IsNullOrEmpty(mc[0].Value))
            {
                digitString = mc[0].Value;
            }
            return digitString;
        }

        /// <summary>
        /// Returns false only for input that is empty once spaces are removed; otherwise it fills
        /// the queue and returns true.
        /// </summary>
        protected override bool ProcessToken(string expression)
        {
            expression = expression.Replace(" ", "");
            if (expression.Length <= 0)
            {
                return false;
            }

            int i = 0;
            // Holds the last token read: an operator, "(" or the number string itself. Empty means
            // nothing has been read yet, which makes a leading "-" a sign.
            string preOperator = "";
            while (i < expression.Length)
            {
                // Each case advances i itself; a number advances it by its whole length.
                var token = expression.Substring(i, 1);
                switch (token)
                {
                    case "+":
                        i++;
                        ProcessTokenOperatorPrecedenceSecond(token);
                        preOperator = token;
                        break;
                    case "-":
                        i++;
                        // After a multiplicative operator a "-" belongs to the next operand, so it
                        // is not pushed as an operator. For "3×-2" the 2 is queued as "-2" and the
                        // end of the scan adds ×, giving 3 -2 ×.
                        if (preOperator == "×" || preOperator == "÷" || preOperator == "*" || preOperator == "/")
                        {
                            var digitString = GetDigitString(expression, i);
                            // The IndexOf check makes sure the digits begin right after the "-"
                            // and not further on. If neither a number nor "(" follows, the "-"
                            // adds nothing.
                            if (!string.IsNullOrEmpty(digitString) && expression.IndexOf(digitString, i) == i)
                            {
                                i = i + digitString.Length;
                                preOperator = digitString;
                                _postfixTokens.Enqueue("-" + digitString);
                            }
                            else if (expression.IndexOf('(', i) == i)
                            {
                                // "-(" negates the bracket: a ÷ -(b) is worked as (a ÷ -1) ÷ (b).
                                _postfixTokens.Enqueue("-1");
                                // i is not advanced here, so the next pass reads the "(" itself.
                                // Passing preOperator again moves the waiting operator out behind
                                // -1 and pushes it back.
                                ProcessTokenOperatorPrecedenceFirst(preOperator);
                            }
                        }
                        else
                        {
                            // A "-" at the start or after "(" is a sign: it works as 0 - x.
                            if (preOperator == "" || preOperator == "(") _postfixTokens.Enqueue("0");
                            ProcessTokenOperatorPrecedenceSecond(token);
                            preOperator = token;
                        }
                        break;
                    case "*":
                    case "/":
                    case "×":
                    case "÷":
                        i++;
                        ProcessTokenOperatorPrecedenceFirst(token);
                        preOperator = token;
                        break;
                    case "(":
                        i++;
                        _operators.Push(token);
                        preOperator = token;
                        break;
                    // Divides the last queued token by 100; with nothing queued, "%" is ignored.
                    // For "200×10%" the 10 becomes 0.1, giving 200 0.1 ×.
                    case "%":
                        i++;
                        if (_postfixTokens.Count > 0)
                        {
                            var lastToken = _postfixTokens.ElementAt(_postfixTokens.Count - 1);
                            // A Queue cannot drop its last item, so every item but the last is
                            // moved to a temporary queue and copied back, leaving the queue
                            // without lastToken.
                            var queue = new Queue<string>();
                            int keepCount = _postfixTokens.Count - 1;
                            for (int j = 0; j < keepCount; j++)
                            {
                                queue.Enqueue(_postfixTokens.Dequeue());
                            }
                            _postfixTokens.Clear();
                            foreach (var s in queue)
                            {
                                _postfixTokens.Enqueue(s);
                            }
                            try
                            {
                                // Parsing and formatting with the invariant culture keep "." as
                                // the decimal mark whatever the device locale, matching the digits
                                // GetDigitString reads.
                                double val = double.Parse(lastToken, CultureInfo.InvariantCulture);
                                double percentValue = val / 100;
                                _postfixTokens.Enqueue(percentValue.ToString(CultureInfo.InvariantCulture));
                            }
                            catch (Exception)
                            {
                                // The last token is an operator, e.g. after ")": it goes back, and
                                // what it ends is divided by 100.
                                _postfixTokens.Enqueue(lastToken);
                                _postfixTokens.Enqueue("100");
                                _postfixTokens.Enqueue("÷");
                            }
                        }
                        break;

                    // Moves operators to the queue until the matching "(", which is dropped. With
                    // no "(" on the stack, every waiting operator is moved.
                    case ")":
                        i++;
                        string stackOpertor;
                        while (_operators.Count > 0)
                        {
                            stackOpertor = _operators.Pop();
                            if (stackOpertor != "(")
                            {
                                _postfixTokens.Enqueue(stackOpertor);
                            }
                            else
                                break;
                        }
                        break;
                    case "positive_or_negative":
                        break;
                    default:
                        // The character at i is taken to start a number, and i moves past the
                        // whole run; "3.5" moves it by 3.
                        var numberString = GetDigitString(expression, i);
                        if (!string.IsNullOrEmpty(numberString))
                        {
                            i = i + numberString.Length;
                            _postfixTokens.Enqueue(numberString);
                            preOperator = numberString;
                        }
                        break;
                }
            }

            //Appends any remaining operators to the end of the compiled expression, now in the form of a queue.
            while (_operators.Count > 0)
            { _postfixTokens.Enqueue(_operators.Pop()); }
            Print();
            return true;
        }

        /// <summary>
        /// Moves the top ×, ÷, * or / to the queue before pushing the new operator, so "6÷3×2"
        /// gives 6 3 ÷ 2 ×, that is (6÷3)×2. A "+", "-" or "(" on top is popped and pushed back on
        /// each pass, so nothing under it is reached and it keeps waiting.
        /// </summary>
        protected override void ProcessTokenOperatorPrecedenceFirst(string oprator)
        {
            for (int i = 0; i < _operators.Count; i++)
            {
                var str = _operators.Pop();
                if (str == "*" || str == "/" || str == "×" || str == "÷")
                {
                    _postfixTokens.Enqueue(str);
                }
                else
                {
                    _operators.Push(str);
                }
            }
            _operators.Push(oprator);
        }

        /// <summary>
        /// Counts "positive_or_negative" as an operator besides whatever the base accepts.
        /// </summary>
        protected override bool IsOperator(string str)
        {
            var isOperator = base.IsOperator(str);
            if (str == "positive_or_negative")
            {
                isOperator = true;
            }
            return isOperator;
        }
    }
}
