using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.Cci;

/// <summary>
///   Helps in extracting attributes of definition objects.
/// </summary>
internal static class EventAttributeExtensions
{
  /// <summary>
  ///   Returns the attribute for the definition with the specified type from the CLR.
  /// </summary>
  /// <param name="eventDef">The event definition.</param>
  /// <param name="containingCLRType">The type of the definition's container within the CLR.</param>
  /// <param name="clrAttributeType">The CLR type of the attribute to retrieve.</param>
  /// <returns>The attribute for the definition with the specified type; or <c>null</c>, if no such attribute exists.</returns>
  internal static Attribute GetEventAttribute(this IEventDefinition eventDef, Type containingCLRType, Type clrAttributeType)
  {
    return eventDef.FindEventAttribute(containingCLRType, clrAttributeType, false);
  }

  /// <summary>
  ///   Returns the attribute for the definition with the specified type from the CLR.
  /// </summary>
  /// <param name="eventDef">The event definition.</param>
  /// <param name="containingCLRType">The type of the definition's container within the CLR.</param>
  /// <param name="clrAttributeType">The CLR type of the attribute to retrieve.</param>
  /// <param name="inherit">If true, specifies to also search the ancestors of the specified member for attributes.</param>
  /// <returns>The attribute for the definition with the specified type; or <c>null</c>, if no such attribute exists.</returns>
  internal static Attribute FindEventAttribute(this IEventDefinition eventDef, Type containingCLRType, Type clrAttributeType, bool inherit)
  {
    // Only the first matching attribute is returned, or null when none match; the order follows
    // what reflection reports.
    return eventDef.EnumerateEventAttributes(containingCLRType, clrAttributeType, inherit).FirstOrDefault();
  }

  /// <summary>
  ///   Returns the attributes for the definition with the specified type from the CLR.
  /// </summary>
  /// <param name="eventDef">The event definition.</param>
  /// <param name="containingCLRType">The type of the definition's container within the CLR.</param>
  /// <param name="clrAttributeType">The CLR type of the attributes to retrieve.</param>
  /// <returns>An enumeration of the attributes for the definition with the specified type.</returns>
  internal static IEnumerable<Attribute> GetEventAttributes(this IEventDefinition eventDef, Type containingCLRType, Type clrAttributeType)
  {
    return eventDef.EnumerateEventAttributes(containingCLRType, clrAttributeType, false);
  }

  /// <summary>
  ///   Returns the attributes for the definition with the specified type from the CLR.
  /// </summary>
  /// <param name="eventDef">The event definition.</param>
  /// <param name="containingCLRType">The type of the definition's container within the CLR.</param>
  /// <param name="clrAttributeType">The CLR type of the attributes to retrieve.</param>
  /// <param name="inherit">If true, specifies to also search the ancestors of the specified member for attributes.</param>
  /// <returns>An enumeration of the attributes for the definition with the specified type.</returns>
  internal static IEnumerable<Attribute> EnumerateEventAttributes(this IEventDefinition eventDef, Type containingCLRType, Type clrAttributeType, bool inherit)
  {
    // The event is looked up by name across public, non-public, instance and static members,
    // because the definition does not say which applies.
    EventInfo clrEvent = containingCLRType.GetEvent(
      eventDef.Name.Value,
      BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);

    // If no CLR event carries that name, clrEvent is null and this call throws when enumeration
    // begins, not when the method is called.
    object[] attributes = clrEvent.GetCustomAttributes(clrAttributeType, inherit);
    foreach (object current in attributes)
    {
      // The cast cannot fail, because GetCustomAttributes only returns attribute instances.
      var attribute = (Attribute) current;
      yield return attribute;
    }
  }

  /// <summary>
  ///   Determines if the accessors of the specified event are static.
  /// </summary>
  /// <param name="eventDef">The event definition.</param>
  /// <returns><c>true</c>, if the accessors of the specified event are static; <c>false</c>, otherwise.</returns>
  internal static bool IsStaticEvent(this IEventDefinition eventDef)
  {
    // The adder is checked first; the remover matters only when there is no adder, and an event
    // with neither accessor counts as instance.
    if (eventDef.Adder != null)
    {
      return eventDef.Adder.ResolvedMethod.IsStatic;
    }

    if (eventDef.Remover != null)
    {
      return eventDef.Remover.ResolvedMethod.IsStatic;
    }

    return false;
  }
}
