/*
 * Runs one member of a server-side ISEP class from the command line. Main reads settings.json from
 * the output directory and sets GServerContext.Current before the class is created. It then finds
 * the class by name in the assembly of GIsepBase, configures it when it is IGISEPConfigurable, and
 * picks an interface member whose parameters Fits the remaining arguments. ToArguments turns the
 * text arguments into parameter objects, with ToArgument handling single values, and Print writes
 * the result to standard output. The exit code is 0 on success, 2 for bad usage or no matching
 * member, and 1 for a GException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Xml.Serialization;
using Telvovio.General;
using Telvovio.General.ApplicationServer;
using Telvovio.General.Service;
using Telvovio.Isep.Interface;
using Telvovio.Isep.Server;

namespace Telvovio.Isep.Example
{
    /// <summary>
    /// Does the host's part for one call: builds the server context from settings.json, creates
    /// Telvovio.Isep.Server.&lt;Class&gt;, configures it as callers do, calls the member of its IG…
    /// interfaces by name and number of arguments, and prints the result.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <Class> <Member> [args...]");
                return 2;
            }

            // Every key read below must be present and every JSON value must be a string, or the
            // indexer or the deserializer throws; these lines run outside the try, so such an
            // exception ends the program unhandled.
            Dictionary<String, String> settings = JsonSerializer.Deserialize<Dictionary<String, String>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")));
            GSessionInfo session = new GSessionInfo() { IxsZmp = settings["IxsZmp"], LicAdr = settings["LicAdr"], NazevFun = settings["NazevFun"] };
            GApplicationInfo application = new GApplicationInfo() { Faze = settings["Faze"] };
            GServerContext.Current = new GServerContext(settings["ConnectionString"], session, application, settings["GinisPath"]);

            try
            {
                // With throwOnError set, an unknown class name throws TypeLoadException instead of
                // returning null; Activator then needs a public parameterless constructor.
                Type type = typeof(GIsepBase).Assembly.GetType("Telvovio.Isep.Server." + args[0], true);
                object logic = Activator.CreateInstance(type);
                if (logic is IGISEPConfigurable configurable)
                {
                    configurable.SetConfig(((IGISEPConfigurationFactory)new GISEPConfigurationFactory()).CreateISEPGINISConfiguration());
                }

                String[] values = args.Skip(2).ToArray();
                // Only interfaces whose names start with "IG" are searched; if several overloads
                // fit, the first in reflection order wins, and that order is not specified.
                MethodInfo method = type.GetInterfaces()
                    .Where(i => i.Name.StartsWith("IG"))
                    .SelectMany(i => i.GetMethods())
                    .FirstOrDefault(m => m.Name == args[1] && Fits(m.GetParameters(), values.Length));
                if (method == null)
                {
                    Console.Error.WriteLine("{0} has no interface member {1} taking {2} argument(s)", args[0], args[1], values.Length);
                    return 2;
                }

                // DoNotWrapExceptions: the member's GException comes as it is, not in a TargetInvocationException.
                Print(method.Invoke(logic, BindingFlags.DoNotWrapExceptions, null, ToArguments(method.GetParameters(), values), null));
                return 0;
            }
            catch (GException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        /// <summary>A filter array takes all remaining arguments; parameters with defaults may be left out.</summary>
        private static bool Fits(ParameterInfo[] parameters, int count)
        {
            // Example: for (GString a, GInt16 b = default), one or two arguments fit; for (GString
            // a, GFilter<X>[] f), one argument gives an empty filter array and three give two
            // filters. Defaults before a filter array are not taken into account.
            bool filters = parameters.Length > 0 && IsFilterArray(parameters[parameters.Length - 1].ParameterType);
            return filters ? count >= parameters.Length - 1 : count <= parameters.Length && count >= parameters.Count(p => !p.HasDefaultValue);
        }

        private static bool IsFilterArray(Type type)
        {
            return type.IsArray && type.GetElementType().IsGenericType && type.GetElementType().GetGenericTypeDefinition() == typeof(GFilter<>);
        }

        private static object[] ToArguments(ParameterInfo[] parameters, String[] values)
        {
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (IsFilterArray(type))
                {
                    Type filterType = type.GetElementType();
                    Type column = filterType.GetGenericArguments()[0];
                    // Fits guarantees at least i values here, so the length is zero or more;
                    // because it takes every value from i on, a filter array only works as the
                    // last parameter, the one Fits checks.
                    Array filters = Array.CreateInstance(filterType, values.Length - i);
                    for (int j = i; j < values.Length; j++)
                    {
                        // The limit of 2 keeps later '=' signs in the value, so "k_xml=a=b"
                        // filters k_xml on "a=b"; a value without '=' has no pair[1] and throws
                        // IndexOutOfRangeException, and Enum.Parse is case-sensitive.
                        String[] pair = values[j].Split('=', 2);
                        filters.SetValue(Activator.CreateInstance(filterType, Enum.Parse(column, pair[0]), OperatorEnum.Eq, pair[1]), j - i);
                    }
                    arguments[i] = filters;
                }
                else
                {
                    // Parameters past the end of the arguments take their declared default, which
                    // Fits has checked they have.
                    arguments[i] = i < values.Length ? ToArgument(type, values[i]) : parameters[i].DefaultValue;
                }
            }
            return arguments;
        }

        private static object ToArgument(Type type, String value)
        {
            if (typeof(IGDbType).IsAssignableFrom(type))
            {
                // GString, GInt16, GInt32, GBoolean, GDateTime (yyyy-MM-dd) convert the text
                // themselves, in the invariant culture; an empty argument is a null value.
                IGDbType dbValue = (IGDbType)Activator.CreateInstance(type);
                dbValue.DbValue = value == "" ? null : value;
                return dbValue;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            // The argument is the path of an XML file, read into a new instance of the parameter's
            // data set type.
            if (typeof(DataSet).IsAssignableFrom(type))
            {
                DataSet dataSet = (DataSet)Activator.CreateInstance(type);
                dataSet.ReadXml(value);
                return dataSet;
            }
            using (FileStream file = File.OpenRead(value))
            {
                return new XmlSerializer(type).Deserialize(file);
            }
        }

        private static void Print(object result)
        {
            if (result is GString || result is String)
            {
                Console.WriteLine(result.ToString());
            }
            else if (result is DataSet dataSet)
            {
                dataSet.WriteXml(Console.Out);
                Console.WriteLine();
            }
            else if (result is DataTable table)
            {
                table.WriteXml(Console.Out);
                Console.WriteLine();
            }
            else if (result != null)
            {
                new XmlSerializer(result.GetType()).Serialize(Console.Out, result);
                Console.WriteLine();
            }
        }
    }
}
