using System.Linq;

namespace SolleZa.Models
{
    public enum NodeType
    {
        Operand,
        Operator
    }

    public class Node
    {
        public NodeType Type { get; set; }
    }

    /// <summary>
    /// One digit key press.
    /// </summary>
    public class Operand : Node
    {
        public int Value { get; set; }
    }

    public class Operator : Node
    {
        static readonly string[] Arithmetics = { "+", "-", "×", "÷", "*", "/" };

        public string OperatorType { get; set; }

        /// <summary>
        /// A "(" put in for a ")" that had no pending "(".
        /// </summary>
        public bool Inserted { get; set; }

        public bool IsArithmetic()
        {
            return Arithmetics.Contains(OperatorType);
        }
    }
}
