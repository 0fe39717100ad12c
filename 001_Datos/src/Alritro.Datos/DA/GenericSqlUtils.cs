/*
 * Builds SQL UPDATE and INSERT statement text with reflection and Json.NET, turning each value
 * into a quoted literal through ValorSql or, for one INSERT overload, into Dapper parameters. The
 * UPDATE builders compare an old object with a new one and emit only the columns whose values
 * differ, returning null when nothing changed. The INSERT builders serialize the object to a
 * JObject and use its keys as column names in their serialized order. The statements are only
 * returned, never executed here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alritro.Datos.DA
{
    public class GenericSqlUtils
    {
        public static string GenerateUpdateQuery<T>(T OldObj, T NewObj, string TableName, string IdColumnName = "Id")
        {
            // The type check uses the runtime types, but the property list below comes from
            // typeof(T), so properties declared only on a derived type are never compared.
            if (OldObj == null || NewObj == null || OldObj.GetType() != NewObj.GetType())
            {
                throw new ArgumentException("Objects must be of the same type and not null.");
            }

            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            var idProperty = properties.FirstOrDefault(p => p.Name.Equals(IdColumnName, StringComparison.OrdinalIgnoreCase));

            if (idProperty == null)
            {
                throw new ArgumentException("Id property not found.");
            }

            var query = new StringBuilder("UPDATE " + TableName + " SET ");
            var idValue = idProperty.GetValue(OldObj);
            var setQuery = new StringBuilder();

            foreach (var property in properties)
            {
                // The id column is left out of SET and used only in WHERE, matched
                // case-insensitively like the lookup above.
                if (!property.Name.Equals(IdColumnName, StringComparison.OrdinalIgnoreCase))
                {
                    var oldValue = property.GetValue(OldObj);
                    var newValue = property.GetValue(NewObj);

                    // object.Equals on boxed values compares value types by content, but reference
                    // types without an Equals override compare by reference, so two equal-looking
                    // instances still count as a change.
                    if (!object.Equals(oldValue, newValue))
                    {
                        var propertyName = property.Name;
                        // Example: Id=5, Nombre "A" changed to "B's", Monto unchanged at 1.5 gives
                        // "UPDATE T SET Nombre = 'B''s' WHERE Id = 5;".
                        setQuery.Append($"{propertyName} = {ValorSql(newValue)}, ");
                    }
                }
            }

            if (setQuery.Length == 0)
            {
                return null; // No updates needed
            }

            // Drops the trailing ", " left by the last appended assignment; safe because the empty
            // case returned above.
            setQuery.Length -= 2;
            query.Append(setQuery);
            // Only string and Guid ids are quoted; other id values are written as they format.
            query.Append($" WHERE {IdColumnName} = {(idValue is string || idValue is Guid ? ValorSql(idValue) : idValue)};");

            return query.ToString();
        }

        public static string GenerateUpdateQuery<T>(T OldObj, dynamic NewObj, string TableName, string IdColumnName = "Id")
        {
            if (OldObj == null || NewObj == null)
            {
                throw new ArgumentException("Objects must not be null.");
            }

            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // Keys are the names Json.NET serializes, so only members present in NewObj are
            // considered, which suits partial updates.
            IDictionary<string, JToken> newObjJson = (IDictionary<string, JToken>)JObject.FromObject(NewObj); // Convert NewObj to JObject
            var idProperty = properties.FirstOrDefault(p => p.Name.Equals(IdColumnName, StringComparison.OrdinalIgnoreCase));

            if (idProperty == null)
            {
                throw new ArgumentException("Id property not found.");
            }

            var query = new StringBuilder("UPDATE " + TableName + " SET ");
            var idValue = idProperty.GetValue(OldObj);
            var setQuery = new StringBuilder();

            foreach (var property in properties)
            {
                // Unlike the first overload, the id column is not skipped here; it only stays out
                // of SET when NewObj carries the same id value.
                if (newObjJson.ContainsKey(property.Name))
                {
                    var oldValue = property.GetValue(OldObj);
                    // The JSON value is converted back to the property's type so the comparison
                    // with the old value is type to type.
                    var newValue = newObjJson[property.Name]?.ToObject(property.PropertyType);

                    if (!object.Equals(oldValue, newValue))
                    {
                        var propertyName = property.Name;
                        setQuery.Append($"{propertyName} = {ValorSql(newValue)}, ");
                    }
                }
            }

            if (setQuery.Length == 0)
            {
                return null; // No updates needed
            }

            setQuery.Length -= 2;
            query.Append(setQuery);
            query.Append($" WHERE {IdColumnName} = {(idValue is string || idValue is Guid ? ValorSql(idValue) : idValue)};");

            return query.ToString();

        }

        public static string GenerateInsertQuery(string TableName, dynamic Obj)
        {
            if (Obj == null)
            {
                throw new ArgumentException("Object must not be null.");
            }

            JObject jsonObj = JObject.FromObject(Obj);
            IDictionary<string, JToken> objProperties = (IDictionary<string, JToken>)jsonObj;
            // Rejecting an empty object also keeps the trims below from running on empty builders.
            if (objProperties.Count == 0)
            {
                throw new ArgumentException("No properties found in the object.");
            }

            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();

            foreach (var kvp in objProperties)
            {
                string propertyName = kvp.Key;
                JToken propertyValue = kvp.Value;

                columns.Append($"{propertyName}, ");
                // Values are inlined as literals, so every column, numeric or not, is written as
                // quoted text or NULL.
                values.Append($"{ValorSql(propertyValue)}, ");
            }

            columns.Length -= 2; // Eliminar la última coma y espacio
            values.Length -= 2; // Eliminar la última coma y espacio

            return $"INSERT INTO {TableName} ({columns}) VALUES ({values});";

        }

        public static string GenerateInsertQuery(string TableName, dynamic NewObj, out DynamicParameters parameters)
        {
            if (NewObj == null)
            {
                throw new ArgumentException("Object must not be null.");
            }

            JObject jsonObj = JObject.FromObject(NewObj);
            IDictionary<string, JToken> objProperties = (IDictionary<string, JToken>)jsonObj;
            if (objProperties.Count == 0)
            {
                throw new ArgumentException("No properties found in the object.");
            }

            parameters = new DynamicParameters();

            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();

            foreach (var kvp in objProperties)
            {
                string propertyName = kvp.Key;
                JToken propertyValue = kvp.Value;

                columns.Append($"{propertyName}, ");
                // Column names double as parameter names, so each key must be a valid parameter
                // name.
                values.Append($"@{propertyName}, ");
                // Scalars pass their raw value; nested objects and arrays pass their JSON text.
                parameters.Add($"@{propertyName}", propertyValue is JValue Valor ? Valor.Value : propertyValue?.ToString());
            }

            columns.Length -= 2; // Eliminar la última coma y espacio
            values.Length -= 2; // Eliminar la última coma y espacio

            return $"INSERT INTO {TableName} ({columns}) VALUES ({values});";
        }

        /// <summary>
        /// Literal SQL de un valor: NULL, fechas en ISO 8601 (que SQL Server lee igual en cualquier idioma)
        /// y números con punto decimal, sin depender de la cultura actual.
        /// </summary>
        private static string ValorSql(object Valor)
        {
            // Unwrapping first lets a JSON null become the SQL keyword NULL instead of a quoted
            // empty string.
            if (Valor is JValue Json)
                Valor = Json.Value;
            if (Valor == null)
                return "NULL";
            // Dates keep whole seconds only, so fractional seconds are dropped; other values use
            // invariant formatting, so 1.5 becomes '1.5' and a boolean becomes 'True'.
            string Texto = Valor is DateTime Fecha ? Fecha.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) : Convert.ToString(Valor, CultureInfo.InvariantCulture);
            // Doubling single quotes keeps embedded apostrophes inside the literal.
            return "'" + Texto.Replace("'", "''") + "'";
        }

    }
}
