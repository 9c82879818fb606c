/*
 * Evaluates arithmetic expression strings in two steps. SetTokenString clears the shared state and
 * has ProcessToken turn the string into a postfix queue, using the _operators stack as the holding
 * area for operators and brackets. Calculate then drains that queue against a stack of doubles.
 * Calculate consumes the queue, so SetTokenString must come before each evaluation; a second
 * Calculate with no new tokens returns 0. Operator checks and the precedence steps are virtual, so
 * a subclass can change them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SolleZa.Common
{
    /// <summary>
    /// ToString is overridden to return only the message, without the type name or stack trace.
    /// </summary>
    class CalculatingException : Exception
    {
        /// <summary>
        /// The message is not passed to the base constructor; the overridden getter-only Message
        /// property holds it instead.
        /// </summary>
        public CalculatingException(string errorMessage)
        {
            Message = errorMessage;
        }

        public override string Message { get; }

        public override string ToString()
        {
            return Message;
        }
    }

    /// <summary>
    /// Converts an infix string to postfix with a shunting-yard pass, then evaluates it with an
    /// operand stack.
    /// </summary>
    public class Calculator
    {
        /// <summary>
        /// Holds pending operators and "(" while tokenizing; the flush at the end of ProcessToken
        /// leaves it empty on a normal return.
        /// </summary>
        protected Stack<string> _operators = new Stack<string>();
        /// <summary>
        /// Numbers are kept as strings here and parsed to double only during Calculate.
        /// </summary>
        protected Queue<string> _postfixTokens = new Queue<string>();


        public void SetTokenString(string expression)
        {
            // Clearing first keeps tokens from the previous expression out of the new queue.
            Clear();
            ProcessToken(expression);
        }

        public void Clear()
        {
            _operators.Clear();
            _postfixTokens.Clear();
        }

        /// <summary>
        /// The result is the value of the last operation applied. For "2+3×4" the postfix is 2 3 4
        /// × +: × pops 4 and 3 and pushes 12, then + pops 12 and 2 and gives 14.
        /// </summary>
        public double Calculate()
        {
            double calculateValue = 0;
            Stack<double> operands = new Stack<double>();
            // A single token with no operator is a bare number, and its value is returned from the
            // stack at the end.
            bool bareNumber = _postfixTokens.Count == 1;

            while (_postfixTokens.Count > 0)
            {
                string token = _postfixTokens.Dequeue();

                if (IsOperator(token))
                {
                    if (operands.Count <= 0)
                        throw new CalculatingException("Calculator Exception error : Operand not found");

                    // A "-" with one operand is unary and becomes -1 * operand, so "-(5)" gives
                    // -5. ProcessToken puts a 0 before a sign, so a binary "-" always has two.
                    if (operands.Count == 1 && token.Equals("-"))
                    {
                        double operand = operands.Pop();

                        calculateValue = Calculate(-1, operand, "*");
                        operands.Push(calculateValue);
                        continue;
                    }

                    if (operands.Count < 2)
                        throw new CalculatingException("Calculator Exception error : Operand need at least Two.");

                    // b is popped first because it was pushed last; for "8 2 -" this gives a = 8
                    // and b = 2, so the result is 6, not -6.
                    double b = operands.Pop();
                    double a = operands.Pop();

                    calculateValue = Calculate(a, b, token);
                    operands.Push(calculateValue);
                }
                else
                {
                    // Tokens that cannot be parsed count as 0 and do not throw.
                    var value = ParseDouble(token);
                    operands.Push(value);
                }
            }

            if (bareNumber && operands.Count > 0)
            {
                calculateValue = operands.Pop();
            }
            return calculateValue;
        }

        /// <summary>
        /// An operator with no case here, such as "(" left over from an unclosed bracket, yields 0.
        /// </summary>
        private double Calculate(double a, double b, string oprator)
        {
            double calculateValue = 0;

            switch (oprator)
            {
                case "+":
                    calculateValue = a + b;
                    break;
                case "-":
                    calculateValue = a - b;
                    break;
                case "*":
                case "×":
                    calculateValue = a * b;
                    break;
                case "/":
                case "÷":
                    // Double division does not throw: dividing by zero gives infinity, or NaN for
                    // 0 ÷ 0.
                    calculateValue = a / b;
                    break;
            }

            return calculateValue;
        }

        private double ParseDouble(string str)
        {
            double value = 0;

            try
            {
                // InvariantCulture makes "." the decimal separator whatever the device locale is.
                value = Double.Parse(str, CultureInfo.InvariantCulture);
            }
            catch
            {

            }

            return value;
        }

        /// <summary>
        /// "%" is absent because ProcessToken rewrites it as the tokens "100" and "÷".
        /// </summary>
        protected virtual bool IsOperator(string str)
        {
            bool bOperator = false;

            switch (str)
            {
                case "+":
                case "-":
                case "*":
                case "/":
                case "×":
                case "÷":
                case "(":
                case ")":
                    bOperator = true;
                    break;
            }

            return bOperator;
        }

        // 연산자 우선순위가 높을 때
        protected virtual void ProcessTokenOperatorPrecedenceFirst(string oprator)
        {
            // Count is read once before the loop because each Pop changes it. Popping stops at the
            // first operator that is not × or ÷, which is pushed back. For "2×3÷4", the × is moved
            // to output when ÷ arrives, so the postfix is 2 3 × 4 ÷, evaluated left to right.
            var count = _operators.Count;

            for (int i = 0; i < count; ++i)
            {
                var op = _operators.Pop();
                if (op == "*" || op == "/" || op == "×" || op == "÷")
                {
                    _postfixTokens.Enqueue(op);
                }
                else
                {
                    _operators.Push(op);
                    break;
                }
            }
            _operators.Push(oprator);
        }


        // 연산자 우선순위가 낮을 때
        protected virtual void ProcessTokenOperatorPrecedenceSecond(string oprator)
        {
            // Every arithmetic operator down to the nearest "(" is moved to output, so equal
            // precedence runs left to right: "5-2+1" becomes 5 2 - 1 +, giving 4.
            var count = _operators.Count;

            for (int i = 0; i < count; ++i)
            {
                var op = _operators.Pop();
                if (op == "+" || op == "-" || op == "*" || op == "/" || op == "×" || op == "÷")
                {
                    _postfixTokens.Enqueue(op);
                }
                else
                {
                    _operators.Push(op);
                    break;
                }
            }
            _operators.Push(oprator);
        }

        protected virtual bool ProcessToken(string expression)
        {
            // Digits and dots are grabbed as one number, so "12.5" is one token.
            string decimalPattern = @"[\d\.]+";

            expression = expression.Replace(" ", "");
            if (expression.Length <= 0) return false;

            int cur = 0;
            while (cur < expression.Length)
            {
                var token = expression.Substring(cur, 1);
                switch (token)
                {
                    case "+":
                    case "-":
                        ++cur;
                        // A "-" at the start or after "(" is a sign: it works as 0 - x.
                        if (token == "-" && (cur == 1 || expression[cur - 2] == '(')) _postfixTokens.Enqueue("0");
                        ProcessTokenOperatorPrecedenceSecond(token);
                        break;
                    case "*":
                    case "/":
                    case "×":
                    case "÷":
                        ++cur;
                        ProcessTokenOperatorPrecedenceFirst(token);
                        break;
                    case "(":
                        ++cur;
                        _operators.Push(token);
                        break;
                    case "%":
                        ++cur;
                        // Percent divides the operand just before it by 100.
                        _postfixTokens.Enqueue("100");
                        _postfixTokens.Enqueue("÷");
                        break;
                    case ")":
                        ++cur;
                        // Throws if the stack runs out without finding a matching "(", which is an
                        // unbalanced ")".
                        while (true)
                        {
                            var oper = _operators.Pop();
                            if (oper == "(")
                            {
                                break;
                            }
                            _postfixTokens.Enqueue(oper);
                        }
                        break;

                    default:

                        // The first run of digits and dots from position cur onward is taken as
                        // one number, and cur skips past its length.
                        MatchCollection oMatch = new Regex(decimalPattern, RegexOptions.IgnoreCase).Matches(expression.Substring(cur));
                        if (oMatch.Count > 0 && !string.IsNullOrEmpty(oMatch[0].Value))
                        {
                            string value = oMatch[0].Value;
                            cur += value.Length;
                            _postfixTokens.Enqueue(value);
                        }

                        break;
                }
            }

            // Operators still on the stack are flushed last, "(" included, so an unclosed bracket
            // reaches evaluation as an operator.
            while (_operators.Count > 0)
                _postfixTokens.Enqueue(_operators.Pop());

            Print();
            return true;
        }

        protected void Print()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string s in _postfixTokens)
            {
                sb.Append(String.Format("{0} ", s));
            }
        }
    }
}
