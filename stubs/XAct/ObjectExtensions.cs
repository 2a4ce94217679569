// Stand-in for the XAct library, which the package registry does not serve:
// only the member that the tests call, GetObjectPropertyValues.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace XAct
{
    public static class ObjectExtensions
    {
        // Valores das propriedades públicas do objeto, pelo nome da propriedade
        public static Dictionary<string, object> GetObjectPropertyValues(this object objeto)
        {
            return objeto.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.GetIndexParameters().Length == 0)
                .ToDictionary(x => x.Name, x => x.GetValue(objeto));
        }
    }
}
