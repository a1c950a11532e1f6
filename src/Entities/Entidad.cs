using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace Evlatia.Entities
{
    /// <summary>
    /// Base of the entities: a row fills the public properties named like its columns.
    /// </summary>
    public abstract class Entidad
    {
        static readonly Dictionary<Type, Dictionary<String, PropertyInfo>> propiedades = new Dictionary<Type, Dictionary<String, PropertyInfo>>();

        protected Entidad()
        {
        }

        protected Entidad(IDataRecord record)
        {
            Extract(record);
        }

        /// <summary>
        /// Refills this instance from the columns of a row; a column with no property of its name is passed over.
        /// </summary>
        public virtual void Extract(IDataRecord record)
        {
            Dictionary<String, PropertyInfo> mapa = Propiedades(GetType());
            for (Int32 i = 0; i < record.FieldCount; i++)
            {
                if (mapa.TryGetValue(record.GetName(i), out PropertyInfo propiedad))
                    propiedad.SetValue(this, Convertir(record.IsDBNull(i) ? null : record.GetValue(i), propiedad.PropertyType));
            }
        }

        static Dictionary<String, PropertyInfo> Propiedades(Type tipo)
        {
            lock (propiedades)
            {
                if (!propiedades.TryGetValue(tipo, out Dictionary<String, PropertyInfo> mapa))
                {
                    mapa = new Dictionary<String, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                    foreach (PropertyInfo propiedad in tipo.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (propiedad.CanWrite && propiedad.GetIndexParameters().Length == 0 && !mapa.ContainsKey(propiedad.Name))
                            mapa.Add(propiedad.Name, propiedad);
                    }
                    propiedades.Add(tipo, mapa);
                }
                return mapa;
            }
        }

        static Object Convertir(Object valor, Type tipo)
        {
            Type basico = Nullable.GetUnderlyingType(tipo) ?? tipo;
            if (valor == null)
                return tipo.IsValueType && basico == tipo ? Activator.CreateInstance(tipo) : null;
            if (basico.IsEnum)
                return Claves.Parse(basico, valor.ToString());
            if (basico == typeof(String))
                return Convert.ToString(valor, CultureInfo.InvariantCulture);
            return Convert.ChangeType(valor, basico, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// List of entities read from every row of a reader.
    /// </summary>
    public class Entidades<T> : List<T> where T : Entidad, new()
    {
        public Entidades()
        {
        }

        public Entidades(Int32 capacity) : base(capacity)
        {
        }

        public Entidades(IDataReader reader)
        {
            while (reader.Read())
            {
                T registro = new T();
                registro.Extract(reader);
                Add(registro);
            }
        }
    }

    /// <summary>
    /// The key that a status or type column stores for an enum member: its name in capitals.
    /// </summary>
    public static class Claves
    {
        public static String ToString(Enum valor)
        {
            return valor.ToString().ToUpperInvariant();
        }

        public static Object Parse(Type tipo, String clave)
        {
            return Enum.Parse(tipo, clave.Trim(), true);
        }
    }
}
