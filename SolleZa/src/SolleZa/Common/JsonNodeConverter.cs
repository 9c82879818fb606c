/*
 * Reads a saved Node back as an Operand when its Type field says Operand, and as an Operator for
 * any other Type, then fills that object's properties from the same JSON. Writing is not
 * supported: CanWrite is false, so Json.NET serializes nodes in its usual way and never calls
 * WriteJson.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolleZa.Models;

namespace SolleZa.Common
{
    /// <summary>
    /// Rebuilds saved nodes as Operand or Operator by their Type.
    /// </summary>
    public class JsonNodeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Node);
        }

        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var json = JObject.Load(reader);
            Node node = json["Type"].ToObject<NodeType>() == NodeType.Operand ? (Node)new Operand() : new Operator();
            serializer.Populate(json.CreateReader(), node);
            return node;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
