/*
 * Maps query results onto plain objects by column name and runs commands, each call opening its
 * own connection and closing it when done. Comando builds and opens the command with positional
 * parameters, Listar fills one new object per row, Ejecutar returns the affected row count, and
 * Siguiente computes the next id. AreasBL uses Listar for the area list ordered by description.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Reflection;
using Caltavan.SCGDE.BE;

namespace Caltavan.Comun.BL
{
    public class AreasBL
    {
        public List<Areas> ListarAreas()
        {
            return Conexion.Listar<Areas>("select IdArea, Descripcion from Areas order by Descripcion");
        }
    }

    // Runs the BL's SQL on "SIA_DB", with the values as parameters @p0, @p1, ...
    public static class Conexion
    {
        private static SqlCommand Comando(string sql, object[] valores)
        {
            // The connection opened here belongs to the caller, which disposes it together with
            // the command; a C# null is turned into DBNull so the parameter is sent as SQL NULL.
            SqlCommand comando = new SqlCommand(sql, new SqlConnection(ConfigurationManager.ConnectionStrings["SIA_DB"].ToString()));
            for (int i = 0; i < valores.Length; i++)
                comando.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
            comando.Connection.Open();
            return comando;
        }

        public static List<T> Listar<T>(string sql, params object[] valores) where T : new()
        {
            List<T> lista = new List<T>();
            using (SqlCommand comando = Comando(sql, valores))
            using (comando.Connection)
            using (SqlDataReader lector = comando.ExecuteReader())
                while (lector.Read())
                {
                    T objE = new T();
                    for (int i = 0; i < lector.FieldCount; i++)
                    {
                        // Columns are matched to public properties by name, ignoring case, and a
                        // column with no matching property is skipped.
                        PropertyInfo propiedad = typeof(T).GetProperty(lector.GetName(i),
                            BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                        // A NULL text column comes back as empty text (DBNull converts to "").
                        if (propiedad != null && (!lector.IsDBNull(i) || propiedad.PropertyType == typeof(string)))
                            propiedad.SetValue(objE, Convert.ChangeType(lector.GetValue(i), propiedad.PropertyType), null);
                    }
                    lista.Add(objE);
                }
            return lista;
        }

        public static int Ejecutar(string sql, params object[] valores)
        {
            using (SqlCommand comando = Comando(sql, valores))
            using (comando.Connection)
                return comando.ExecuteNonQuery();
        }

        // Ids are not identity columns: the next one is the highest plus one.
        public static int Siguiente(string tabla, string campo)
        {
            // With no rows, isnull turns the max into 0, so the first id is 1; with ids 3 and 7
            // the next is 8.
            using (SqlCommand comando = Comando("select isnull(max(" + campo + "),0)+1 from " + tabla, new object[0]))
            using (comando.Connection)
                return Convert.ToInt32(comando.ExecuteScalar());
        }
    }
}
