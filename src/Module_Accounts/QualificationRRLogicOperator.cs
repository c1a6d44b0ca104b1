/*
 * Represents the two logical connectives, AND and OR, as fixed instances that pair an SQL keyword
 * and a localized display name with a boolean function. Callers fetch an instance by its keyword
 * through GetOperator and combine two results with Exec.
 */
using System;
using System.Linq;

namespace FO.Module_Accounts
{
    public class QualificationRRLogicOperator
    {
        /// <summary>
        /// Exact, case-sensitive match on the keyword; First throws InvalidOperationException when
        /// no operator matches.
        /// </summary>
        public static QualificationRRLogicOperator GetOperator(string key)
        {
            return List.Where(r => r.SQLOperator == key).First();
        }

        private QualificationRRLogicOperator()
        {
        }

        public string SQLOperator { get; private set; }
        public string Name { get; private set; }

        public readonly static QualificationRRLogicOperator And =
            new QualificationRRLogicOperator()
                {
                    SQLOperator = "AND",
                    Name = FO.Module_Accounts.Resources.QualificationLogicOperator_And_Name,
                    ExecProc = (a, b) => a && b
                };

        public readonly static QualificationRRLogicOperator Or =
            new QualificationRRLogicOperator()
                {
                    SQLOperator = "OR",
                    Name = FO.Module_Accounts.Resources.QualificationLogicOperator_Or_Name,
                    ExecProc = (a, b) => a || b
                };

        /// <summary>
        /// Declared after And and Or because static fields initialize in text order; placed
        /// earlier, the array would hold nulls.
        /// </summary>
        public readonly static QualificationRRLogicOperator[] List = { And, Or };

        public Func<bool, bool, bool> ExecProc { get; private set; }

        public bool Exec(bool a, bool b)
        {
            return ExecProc(a, b);
        }
    }
}
