/*
 * Static registry mapping a product name to an IExceptionHandler. Registering a name again
 * replaces the earlier handler, and GetInstance returns null for unknown names. Keys use the
 * default case-sensitive string comparison.
 */
using System;
using System.Collections.Generic;

namespace Dravidor.Business
{
    public static class ExceptionHandler
    {
        // .NET Style Properties - PascalCase

        private static Dictionary<String, IExceptionHandler> s_dictionary = new Dictionary<String, IExceptionHandler>();

        public static void RegisterInstance(String productName, IExceptionHandler instance)
        {
            s_dictionary[productName] = instance;
        }

        public static Boolean HasInstance(String productName)
        {
            return s_dictionary.ContainsKey(productName);
        }

        public static IExceptionHandler GetInstance(String productName)
        {
            IExceptionHandler instance;
            s_dictionary.TryGetValue(productName, out instance);
            return instance;
        }
    }
}
