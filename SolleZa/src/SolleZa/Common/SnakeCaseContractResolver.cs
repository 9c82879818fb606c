/*
 * A Json.NET contract resolver that names every property in snake case.
 */
using Newtonsoft.Json.Serialization;

namespace SolleZa.Common
{
    public class SnakeCaseContractResolver : DefaultContractResolver
    {
        public SnakeCaseContractResolver()
        {
            NamingStrategy = new SnakeCaseNamingStrategy();
        }
    }
}
