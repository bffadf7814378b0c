/*
 * A Json.NET converter that turns a JSON value into a read-only SecureString by copying its text
 * one character at a time. It writes every SecureString out as null, so a secret can be read in
 * but is never serialized back.
 */
using System;
using System.Security;
using Newtonsoft.Json;

namespace RASAdminEngine.Core.Parsing
{
    /// <summary>
    /// Reads a JSON string into a SecureString parameter.
    /// </summary>
    public class SecureStringConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(SecureString);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null gives a null SecureString rather than an empty one.
            if (reader.Value == null)
            {
                return null;
            }
            var secure = new SecureString();
            foreach (char c in reader.Value.ToString())
            {
                secure.AppendChar(c);
            }
            secure.MakeReadOnly();
            return secure;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteNull();
        }
    }
}
