/*
 * Converts CSV text into lists of objects. The text is parsed into a CSVTable, then each row
 * becomes a new T whose public fields or properties are filled from the cells whose column header
 * equals the member's name. ToObjectByField and ToObjectByProperty share LoadTable and differ only
 * in which converter runs, while getTable returns the parsed table itself. Only string, int and
 * float members are written.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Fentedor.DataTool
{
    public class CSVMapper
    {
        static CSVTable LoadTable(string text, int beginIndex = 0)
        {
            return new CSVTable(text, beginIndex);
        }

        /// <summary>
        /// T needs a public parameterless constructor for Activator.CreateInstance, and GetFields()
        /// lists only public fields, so private ones are never filled.
        /// </summary>
        static List<T> CSVTableToListByField<T>(CSVTable table)
        {
            List<T> ret = new List<T>();

            Type type = typeof(T);
            List<FieldInfo> propertyInfos = new List<FieldInfo>(typeof(T).GetFields());
            foreach (CSVRowItem rowItem in table.rowItems)
            {
                T t = Activator.CreateInstance<T>();
                // The loop runs over colItems.Length, so heads and each row's Values must hold at
                // least that many entries.
                for (int index = 0; index < table.colItems.Length; index++)
                {
                    // Matching is exact and case-sensitive: a header "Id" fills a member Id but
                    // not id, and a header with no matching member is skipped.
                    FieldInfo pp = propertyInfos.Find(p => p.Name == table.heads[index]);
                    // A cell whose StrValue is null leaves the member at its default value.
                    if (pp != null && rowItem.Values[index].StrValue != null)
                    {
                        // Types are compared exactly, so members of any other type, such as double
                        // or int?, stay unset even when a header matches.
                        if (pp.FieldType == typeof(string))
                            pp.SetValue(t, rowItem.Values[index].StrValue);
                        else if (pp.FieldType == typeof(int))
                            pp.SetValue(t, rowItem.Values[index].IntValue);
                        else if (pp.FieldType == typeof(float))
                            pp.SetValue(t, rowItem.Values[index].FloatValue);
                    }
                }
                ret.Add(t);
            }

            return ret;
        }

        /// <summary>
        /// Same steps as the field version, applied to public properties; a matched property with
        /// no setter makes SetValue throw.
        /// </summary>
        static List<T> CSVTableToListByProperty<T>(CSVTable table)
        {
            List<T> ret = new List<T>();

            Type type = typeof(T);
            List<PropertyInfo> propertyInfos = new List<PropertyInfo>(typeof(T).GetProperties());
            foreach (CSVRowItem rowItem in table.rowItems)
            {
                T t = Activator.CreateInstance<T>();
                for (int index = 0; index < table.colItems.Length; index++)
                {
                    PropertyInfo pp = propertyInfos.Find(p => p.Name == table.heads[index]);
                    if (pp != null && rowItem.Values[index].StrValue != null)
                    {
                        if (pp.PropertyType == typeof(string))
                            pp.SetValue(t, rowItem.Values[index].StrValue, null);
                        else if (pp.PropertyType == typeof(int))
                            pp.SetValue(t, rowItem.Values[index].IntValue, null);
                        else if (pp.PropertyType == typeof(float))
                            pp.SetValue(t, rowItem.Values[index].FloatValue, null);
                    }
                }
                ret.Add(t);
            }

            return ret;
        }
        
        public static List<T> ToObjectByProperty<T>(string text, int beginIndex = 0)
        {
            return CSVTableToListByProperty<T>(LoadTable(text, beginIndex));
        }

        public static List<T> ToObjectByField<T>(string text, int beginIndex = 0)
        {
            return CSVTableToListByField<T>(LoadTable(text, beginIndex));
        }

        public static CSVTable getTable(string text, int beginIndex = 0)
        {
            return LoadTable(text, beginIndex);
        }
    }
}
