/*
 * Wraps one object and reads or writes its public properties by name through reflection, checking
 * the call's type argument against the property's declared type before any value is touched. The
 * constructor caches the public static and instance properties once, so each later GetValue or
 * SetValue call is a dictionary lookup followed by a reflective get or set on the wrapped object.
 */
using System;
using Microsoft.Cci.MutableCodeModel;
using ZennoVex.IviDriver.ObjectModel;
using System.Collections.Generic;
using System.Reflection;

internal class AttributeReader
{
    private object target;
    private System.Type targetType;
    /// <summary>
    /// Keyed by property name with the default case-sensitive comparer; a later property with the
    /// same name overwrites an earlier one.
    /// </summary>
    private Dictionary<string, PropertyInfo> properties;

    private object Target
    {
        get { return target; }
        set { target = value; }
    }

    private System.Type TargetType
    {
        get { return targetType; }
        set { targetType = value; }
    }

    private Dictionary<string, PropertyInfo> Properties
    {
        get { return properties; }
        set { properties = value; }
    }

    internal AttributeReader(object obj)
    {
        Target = obj;
        // A null argument throws here, because GetType is called on it.
        TargetType = obj.GetType();
        Properties = new Dictionary<string, System.Reflection.PropertyInfo>();
        foreach (var nativePropInfo in TargetType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance))
            Properties[nativePropInfo.Name] = nativePropInfo;
    }

    internal T GetValue<T>(string modPropName)
    {
        if (!Properties.ContainsKey(modPropName))
            throw new System.ArgumentException(StringDecoder.Decode("ᒷᓘᒉᓜᓞᓌᓑᒉᓙᓛᓘᓙᓎᓛᓝᓢᒗ"));

        var propInfo = Properties[modPropName];
        // The property's type must fit into T: a bool property passes for T of bool or object,
        // while asking for int on a uint property throws.
        if (!typeof(T).IsAssignableFrom(propInfo.PropertyType))
            throw new System.ArgumentException(
                String.Format(StringDecoder.Decode("ᒽᓢᓙᓎᒉᓖᓒᓜᓖᓊᓝᓌᓑᒉᓏᓘᓛᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓤᒙᓦᒣᒉᓛᓎᓚᓞᓎᓜᓝᓎᓍᒦᓤᒚᓦᒕᒉᓊᓌᓝᓞᓊᓕᒦᓤᒛᓦᒗ"),
                                      modPropName, typeof(T).FullName, propInfo.PropertyType.FullName));

        return (T)propInfo.GetValue(Target, null);
    }

    internal void SetValue<T>(string modPropName, T value)
    {
        if (!Properties.ContainsKey(modPropName))
            throw new System.ArgumentException(StringDecoder.Decode("ᒷᓘᒉᓜᓞᓌᓑᒉᓙᓛᓘᓙᓎᓛᓝᓢᒗ"));

        var propInfo = Properties[modPropName];
        // The reverse check from GetValue: the value's type must fit into the property, so an
        // object property accepts any T.
        if (!propInfo.PropertyType.IsAssignableFrom(typeof(T)))
            throw new System.ArgumentException(
                String.Format(StringDecoder.Decode("ᒽᓢᓙᓎᒉᓖᓒᓜᓖᓊᓝᓌᓑᒉᓏᓘᓛᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓤᒙᓦᒣᒉᓛᓎᓚᓞᓒᓛᓎᓍᒦᓤᒚᓦᒕᒉᓊᓌᓝᓞᓊᓕᒦᓤᒛᓦᒗ"),
                                      modPropName, propInfo.PropertyType.FullName, typeof(T).FullName));

        propInfo.SetValue(Target, value, null);
    }
}
