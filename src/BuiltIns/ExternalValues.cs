using System;
using System.Globalization;
using System.Security.Cryptography;

using ESRI.ArcGIS.MetadataTranslator.Model;

namespace ESRI.ArcGIS.MetadataTranslator.BuiltIns
{
    /// <summary>
    /// s:secureRandom32(X) binds X to an unsigned 32-bit number from the cryptographic random
    /// number generator.
    /// </summary>
    public class SecureRandomPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            if (args == null)
            {
                return false;
            }
            uint value = BitConverter.ToUInt32(RandomNumberGenerator.GetBytes(4), 0);
            return PredicateHelper.Unify(this, args[0], new TermFactory().CreateNumber(value.ToString()), sols);
        }
    }

    /// <summary>
    /// s:now(X) binds X to the local date and time, as yyyy-MM-ddTHH:mm:ss.
    /// </summary>
    public class NowPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            ITerm[] args = PredicateHelper.Args(expr, 1);
            if (args == null)
            {
                return false;
            }
            string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            return PredicateHelper.Unify(this, args[0], new TermFactory().CreateLiteral(now), sols);
        }
    }

    /// <summary>
    /// ctrl:log(A1, ..., An) writes the texts of its arguments, joined by spaces, to the log at
    /// info level.
    /// </summary>
    public class LogPredicate : AbstractSolver
    {
        private ILog log;

        public LogPredicate()
        {
            log = LogFactory.CreateLog(this);
        }

        public override bool Eval(IExpression expr, Solutions sols)
        {
            if (expr is IStruct)
            {
                log.Info(StdOutPredicate.Line((IStruct)expr));
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// s:stdout(A1, ..., An) writes the texts of its arguments, joined by spaces, as one line to
    /// standard output.
    /// </summary>
    public class StdOutPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            if (expr is IStruct)
            {
                Console.Out.WriteLine(Line((IStruct)expr));
                return true;
            }
            return false;
        }

        /// <summary>
        /// The texts of the arguments joined by spaces; an argument with no text is written as it
        /// prints.
        /// </summary>
        internal static string Line(IStruct structure)
        {
            string[] texts = new string[structure.Count];
            for (int i = 0; i < structure.Count; i++)
            {
                texts[i] = IsLiteralPredicate.CoerceLiteral(structure[i]) ?? structure[i].ToString();
            }
            return String.Join(" ", texts);
        }
    }

    /// <summary>
    /// s:stderr(A1, ..., An) writes the same line as s:stdout to standard error.
    /// </summary>
    public class StdErrPredicate : AbstractSolver
    {
        public override bool Eval(IExpression expr, Solutions sols)
        {
            if (expr is IStruct)
            {
                Console.Error.WriteLine(StdOutPredicate.Line((IStruct)expr));
                return true;
            }
            return false;
        }
    }
}
