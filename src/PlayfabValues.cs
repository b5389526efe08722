/*
 * Copies string settings onto the public static fields of a given type by reflection, then fires
 * OnConfigLoadedCallback. SetGameConfig matches each field of valuesType against the dictionary
 * keys by exact field name. It converts the string with GetValue according to the field's type,
 * and leaves fields without a key untouched. GetValue knows float, int, string, bool and int
 * arrays written as JSON.
 */
using Telvano.Debugging;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PlayfabValues
{

    public static OnEvent OnConfigLoadedCallback;

    public PlayfabValues() 
    {
        
    }

    public void SetGameConfig(Type valuesType, Dictionary<string, string> parameters)
    {
        FieldInfo[] fields= valuesType.GetFields();
        foreach (FieldInfo prop in fields)
        {
            object value = null;
            if (parameters.ContainsKey(prop.Name))
            {
                value = GetValue(prop.FieldType, parameters[prop.Name]);
                // The null target sets the field as a static field.
                prop.SetValue(null,value);
            }
            Debugger.Log("PLAYFAB", prop.Name+" - "+prop.FieldType+" - "+value);
        }
        if (OnConfigLoadedCallback != null)
        {
            OnConfigLoadedCallback();
        }
        Debugger.Log("PLAYFAB","["+ valuesType + "] LOADED");
    }

    static object GetValue(Type type, string value)
    {


        if (type == typeof(float))
        {
            Debugger.Log("PLAYFAB", "Parseamos float.");
            // Invariant culture means "1.5" is read as 1.5 whatever the device locale.
            return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        else if(type==typeof(int))
        {
            Debugger.Log("PLAYFAB", "Parseamos int.");
            return int.Parse(value);
        }
        else if (type == typeof(string))
        {
            Debugger.Log("PLAYFAB", "Parseamos string.");
            return value;
        }
        else if (type == typeof(bool))
        {
            Debugger.Log("PLAYFAB", "Parseamos bool.");
            return bool.Parse(value);
        }
        else if (type == typeof(int[]))
        {
            Debugger.Log("PLAYFAB", "Parseamos int[].");
            // The text must be a JSON array; for example "[3,7]" becomes an int array of length 2
            // holding 3 and 7.
            SimpleJSON.JSONArray arrJSON=SimpleJSON.JSON.Parse(value).AsArray;
            int[] result = new int[arrJSON.Count];
            for (int i = 0; i < arrJSON.Count; i++)
            {
                result[i] = arrJSON[i].AsInt;
            }
            return result;
        }
        else
        {
            Debug.LogError("TIPO NO RECONOCIDO: " + type);
            // An unknown field type gets the raw string back, which SetValue then tries to store.
            return value;
        }
    }

    public delegate void OnEvent();
}
