using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Evaluates the conditions of help templates: symbol names joined with <c>!</c>, <c>&amp;&amp;</c>,
    /// <c>||</c> and parentheses. A symbol is true when the driver defines it; an empty condition is true.
    /// </summary>
    internal static class ExpressionEvaluator
    {
        private static readonly Regex Token = new Regex(@"\s*(\|\||&&|!|\(|\)|[A-Za-z_][A-Za-z0-9_.]*)");

        /// <summary>
        /// Returns the value of the condition for the defined symbols.
        /// </summary>
        internal static bool Evaluate(string expression, ICollection<string> definedSymbols)
        {
            if (String.IsNullOrWhiteSpace(expression))
                return true;

            List<string> tokens = new List<string>();
            int position = 0;
            while (position < expression.Length)
            {
                Match match = Token.Match(expression, position);
                if (!match.Success || match.Index != position)
                {
                    if (expression.Substring(position).Trim().Length == 0)
                        break;
                    throw new FormatException(String.Format("The condition \"{0}\" cannot be read at position {1}.", expression, position));
                }
                tokens.Add(match.Groups[1].Value);
                position += match.Length;
            }

            int index = 0;
            bool result = ParseOr(tokens, ref index, definedSymbols);
            if (index != tokens.Count)
                throw new FormatException(String.Format("The condition \"{0}\" has unexpected text after its end.", expression));
            return result;
        }

        private static bool ParseOr(List<string> tokens, ref int index, ICollection<string> symbols)
        {
            bool value = ParseAnd(tokens, ref index, symbols);
            while (index < tokens.Count && tokens[index] == "||")
            {
                index++;
                value = ParseAnd(tokens, ref index, symbols) || value;
            }
            return value;
        }

        private static bool ParseAnd(List<string> tokens, ref int index, ICollection<string> symbols)
        {
            bool value = ParseUnary(tokens, ref index, symbols);
            while (index < tokens.Count && tokens[index] == "&&")
            {
                index++;
                value = ParseUnary(tokens, ref index, symbols) && value;
            }
            return value;
        }

        private static bool ParseUnary(List<string> tokens, ref int index, ICollection<string> symbols)
        {
            if (index >= tokens.Count)
                throw new FormatException("A condition ends too early.");

            string token = tokens[index++];
            if (token == "!")
                return !ParseUnary(tokens, ref index, symbols);
            if (token == "(")
            {
                bool value = ParseOr(tokens, ref index, symbols);
                if (index >= tokens.Count || tokens[index] != ")")
                    throw new FormatException("A condition lacks a closing parenthesis.");
                index++;
                return value;
            }
            if (token == ")" || token == "&&" || token == "||")
                throw new FormatException(String.Format("A condition has '{0}' where a symbol is expected.", token));
            return symbols.Contains(token);
        }
    }
}
