// Stand-in for the maker's framework: exceptions, resource texts and the transaction attribute.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Telvovio.General
{
    /// <summary>
    /// An error with a code; its message is the resource text of resourceCode filled with the
    /// parameters.
    /// </summary>
    public class GException : Exception
    {
        public Int32 Code { get; }

        protected internal GException(Int32 code, String message, Exception inner) : base(message, inner)
        {
            Code = code;
        }

        public GException(Int32 code, Int32 resourceCode, Exception ex)
            : this(code, GResources.GetResourceText(resourceCode), ex)
        {
        }

        public GException(Int32 code, Int32 resourceCode, Exception ex, params Object[] parameters)
            : this(code, GResources.Format(resourceCode, parameters), ex)
        {
        }

        public GException(Int32 code, Int32 resourceCode, params Object[] parameters)
            : this(code, GResources.Format(resourceCode, parameters), null)
        {
        }
    }

    /// <summary>An error the user can act on; the work may go on.</summary>
    public class GNonFatalException : GException
    {
        public GNonFatalException(Int32 code, Int32 resourceCode, params Object[] parameters) : base(code, resourceCode, parameters)
        {
        }
    }

    public class GArgumentNullException : GException
    {
        public GArgumentNullException(Int32 code, String parameterName)
            : base(code, String.Format("Argument '{0}' nesmí být prázdný.", parameterName), null)
        {
        }
    }

    /// <summary>
    /// Resource texts, read once from every file *.Resources.txt in the application folder: one
    /// "code=text" per line, "#" starts a comment.
    /// </summary>
    public static class GResources
    {
        private static Dictionary<Int32, String> _Texts;

        public static String GetResourceText(Int32 code)
        {
            lock (typeof(GResources))
            {
                if (_Texts == null)
                {
                    _Texts = new Dictionary<Int32, String>();
                    foreach (String file in Directory.GetFiles(AppContext.BaseDirectory, "*.Resources.txt"))
                    {
                        foreach (String line in File.ReadAllLines(file))
                        {
                            int eq = line.IndexOf('=');
                            if (line.StartsWith("#") || eq < 0)
                            {
                                continue;
                            }
                            _Texts[Int32.Parse(line.Substring(0, eq).Trim(), CultureInfo.InvariantCulture)] = line.Substring(eq + 1).Trim();
                        }
                    }
                }
                String text;
                return _Texts.TryGetValue(code, out text) ? text : "[" + code + "]";
            }
        }

        internal static String Format(Int32 resourceCode, Object[] parameters)
        {
            String text = GetResourceText(resourceCode);
            return parameters == null || parameters.Length == 0 ? text : String.Format(text, parameters);
        }
    }

    /// <summary>Declares the codes a transactional method wraps unexpected errors in.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class GTransactionExceptionAttribute : Attribute
    {
        public GTransactionExceptionAttribute(Int32 code, Int32 resourceCode, Type exceptionType)
        {
        }
    }
}
