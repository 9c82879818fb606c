/*
 * Keeps a calculator's input as an ordered list of operand and operator nodes, fed one key at a
 * time through AddOperand and AddOperator or from a typed string through AddExpression. A second
 * list tracks the "(" nodes still open. An unmatched ")" therefore gets a "(" inserted at the
 * front, and DeleteLastNode can undo the bracket bookkeeping. Calculate flattens the nodes into
 * one expression string and hands it to the ProCalculator held in _calculator. ToJson and SetJson
 * save and restore both lists, and Clear empties them and resets the calculator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SolleZa.Models;

namespace SolleZa.Common
{
    public class ActionContainer
    {
        /// <summary>
        /// Nodes in entry order; each Operand holds one int and each Operator holds its symbol
        /// string.
        /// </summary>
        private List<Node> _nodes = new List<Node>();
        private Calculator _calculator = new ProCalculator();
        /// <summary>
        /// The "(" nodes added that no ")" has closed yet, oldest first; each ")" pops the last
        /// one.
        /// </summary>
        private List<Node> _openingBrackets = new List<Node>();

        public void AddOperand(int value)
        {
            Node newNode = new Operand() { Type = NodeType.Operand, Value = value };
            _nodes.Add(newNode);
        }

        public void AddOperator(string type)
        {
            Node newNode = new Operator() { Type = NodeType.Operator, OperatorType = type };
            _nodes.Add(newNode);

            if (type == "(")
            {
                _openingBrackets.Add(newNode);
            }
            else if (type == ")")
            {
                // A ")" with nothing open gets a matching "(" at the very front, flagged Inserted,
                // so 3+4) reads as (3+4); that inserted node is not pushed on _openingBrackets.
                if (_openingBrackets.Count == 0)
                {
                    _nodes.Insert(0, new Operator() { Type = NodeType.Operator, OperatorType = "(", Inserted = true });
                }
                else
                {
                    _openingBrackets.RemoveAt(_openingBrackets.Count - 1);
                }
            }
        }

        public Node LastNode()
        {
            if (_nodes.Count == 0)
            {
                return null;
            }
            return _nodes.Last();
        }

        public bool IsLastNodeTypeArithmeticOperator()
        {
            Node lastNode = LastNode();
            // False on an empty list; otherwise true only for an Operator whose IsArithmetic says
            // so.
            return lastNode != null && (lastNode.Type == NodeType.Operator && (lastNode as Operator).IsArithmetic());
        }

        public bool IsLastEventPositiveOrNegative()
        {
            bool result = false;
            if (_nodes.Count > 0)
            {
                Node lastNode = _nodes.Last();
                if (lastNode is Operator && (lastNode as Operator).OperatorType == "positive_or_negative")
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Outcome of Calculate: the string that was evaluated, its value, and whether evaluation
        /// threw or gave infinity.
        /// </summary>
        public class Result
        {
            public string ExpressionString;
            public double Value;
            public bool ThrowedException;
        }

        public Result Calculate()
        {
            var calculatedString = new System.Text.StringBuilder();
            foreach (var node in _nodes)
            {
                if (node is Operand)
                {
                    var operand = node as Operand;
                    // Operand values are appended with no separator, so digits entered as separate
                    // operands join up: operands 1 and 2 give "12".
                    calculatedString.Append("" + operand.Value);
                }
                else if (node is Operator)
                {
                    var oprator = node as Operator;
                    if (oprator.OperatorType.Equals("positive_or_negative"))
                    {
                        // The sign toggle wraps everything built so far: nodes 3, +, 4,
                        // positive_or_negative give "-(3+4)"; nodes after it are appended outside
                        // the parentheses.
                        calculatedString.Insert(0, "-");
                        calculatedString.Insert(1, "(");
                        calculatedString.Append(")");
                    }
                    else if (!oprator.OperatorType.Equals("="))
                    {
                        // Every operator symbol except "=" is appended as is, so "×", "÷", "." and
                        // brackets reach the calculator unchanged; "=" only marks the end of
                        // input.
                        calculatedString.Append(oprator.OperatorType);
                    }
                }
            }

            var resultString = calculatedString.ToString();
            _calculator.SetTokenString(resultString);
            double value = 0;
            bool throwedException = false;
            try
            {
                value = _calculator.Calculate();

                // An infinite result is reported as a failure too, while Value still carries the
                // infinity.
                throwedException = Double.IsInfinity(value);
            }
            catch (CalculatingException)
            {
                // Value stays 0 when the calculator throws.
                throwedException = true;
            }

            return new Result() { ExpressionString = resultString, Value = value, ThrowedException = throwedException };
        }

        public void DeleteLastNode()
        {
            if (_nodes.Count > 0)
            {
                var lastNode = _nodes[_nodes.Count-1];
                _nodes.RemoveAt(_nodes.Count - 1);

                // Removing a ")" finds its "(": one inserted at the front when there was no pending
                // bracket goes too, and one the user typed is pending again. Removing a "(" takes it
                // off the pending list.
                if (lastNode is Operator && (lastNode as Operator).OperatorType == ")")
                {
                    var openNode = FindOpeningBracket();
                    if (openNode != null && openNode.Inserted)
                    {
                        _nodes.Remove(openNode);
                    }
                    else if (openNode != null)
                    {
                        _openingBrackets.Add(openNode);
                    }
                }
                else if (lastNode is Operator && (lastNode as Operator).OperatorType == "(" && _openingBrackets.Count > 0)
                {
                    _openingBrackets.RemoveAt(_openingBrackets.Count - 1);
                }
            }
        }

        /// <summary>
        /// The "(" that the last ")" closed: the nearest one back from the end not closed on the way.
        /// </summary>
        private Operator FindOpeningBracket()
        {
            // depth counts the ")" passed while scanning back, and the post-decrement compares
            // before lowering it. After the last ")" of ( ( 1 ) ) is removed, the scan meets ")"
            // (depth 1), then "(" (1 is not 0, depth drops to 0), then the "(" at index 0, which
            // is returned.
            int depth = 0;
            for (int i = _nodes.Count - 1; i >= 0; i--)
            {
                // Operands yield null here and are passed over.
                var type = (_nodes[i] as Operator)?.OperatorType;
                if (type == ")")
                {
                    depth++;
                }
                else if (type == "(" && depth-- == 0)
                {
                    return _nodes[i] as Operator;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first node whose operator symbol equals value, or in the other branch whose
        /// operand value equals value parsed as an int; null when nothing matches.
        /// </summary>
        public Node FindNode(bool oprator, string value)
        {
            Node resultNode = null;
            foreach (var node in _nodes)
            {
                if (oprator && node is Operator)
                {
                    if ((node as Operator).OperatorType == value)
                    {
                        resultNode = node;
                        break;
                    }
                }
                else
                {
                    var operand = node as Operand;
                    // A value that is not an integer, or a node that is not an Operand, throws
                    // inside the try and that node is skipped.
                    try
                    {
                        int operandValue = Int32.Parse(value);
                        if (operand.Value == operandValue)
                        {
                            resultNode = node;
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return resultNode;
        }

        public bool IsPossibleCalculatingDone()
        {
            bool containOperator = false;
            foreach (var node in _nodes)
            {
                if (node is Operator)
                {
                    containOperator = true;
                    break;
                }
            }
            // True only when there is at least one node and one of them is an operator.
            return (!IsEmpty()) & containOperator;
        }

        public bool IsEmpty()
        {
            return _nodes.Count == 0;
        }

        public bool IsDone()
        {
            bool isDone = false;
            if (!IsEmpty())
            {
                var lastNode = _nodes.Last();
                if (lastNode is Operator)
                {
                    // The expression counts as finished only when its last node is "=".
                    isDone = (lastNode as Operator).OperatorType == "=";
                }
            }
            return isDone;
        }

        public void Clear()
        {
            _nodes.Clear();
            _openingBrackets.Clear();
            _calculator.Clear();
        }

        public string ToJson()
        {
            var dictionary = new Dictionary<string, List<Node>>();
            // Both lists are saved under fixed keys that SetJson reads back.
            dictionary.Add("nodes", _nodes);
            dictionary.Add("openingBrackets", _openingBrackets);
            return JsonConvert.SerializeObject(dictionary);
        }

        public void SetJson(string json)
        {
            // Nodes are rebuilt through JsonNodeConverter. A missing "nodes" or "openingBrackets"
            // key makes the indexer throw KeyNotFoundException, and the calculator's state is left
            // as it was.
            var dictionary = JsonConvert.DeserializeObject<Dictionary<string, List<Node>>>(json, new JsonNodeConverter());
            _nodes = dictionary["nodes"];
            _openingBrackets = dictionary["openingBrackets"];
        }

        private bool IsDigits(char chr)
        {
            if ('0' <= chr && chr <= '9')
                return true;
            return false;
        }

        private bool IsOperator(char chr)
        {
            switch (chr.ToString())
            {
                case "+":
                case "-":
                case "*":
                case "/":
                case "×":
                case "÷":
                case "%":
                case "(":
                case ")":
                // "." is an operator node, so 1.5 becomes operand 1, operator ".", operand 5, and
                // Calculate joins it back as "1.5".
                case ".":
                case "=":
                    return true;
            }
            return false;
        }

        public bool AddExpression(string expression)
        {
            // Commas are dropped first, so "1,234" is read as 1234.
            expression = expression.Replace(",", "");

            bool success = true;
            for (int i = 0; i < expression.Length; ++i)
            {
                var chr = expression[i];

                if(IsDigits(chr))
                {
                    // Each digit becomes its own operand: "12*3" gives operands 1 and 2, operator
                    // "×", operand 3.
                    AddOperand(chr - '0');
                }
                else if(IsOperator(chr))
                {
                    var oprator = chr.ToString();
                    // ASCII * and / are mapped to the × and ÷ symbols the rest of the class uses;
                    // other operators pass through.
                    oprator = oprator.Replace("*", "×");
                    oprator = oprator.Replace("/", "÷");
                    AddOperator(oprator);
                }
                else
                {
                    // Any other character, spaces included, stops parsing and returns false; nodes
                    // added before it stay in the list.
                    success = false;
                    break;
                }
            }

            return success;
        }
    }
}
