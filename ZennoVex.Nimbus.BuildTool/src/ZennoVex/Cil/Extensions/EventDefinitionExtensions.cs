using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;
using System.Reflection;

namespace ZennoVex.Cil.Extensions
{
    internal static class EventDefinitionExtensions
    {
        static readonly BindingFlags BINDING_FLAGS =
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        internal static Attribute GetCLRAttribute(this IEventDefinition eventDef, Type containingCLRType, Type clrAttributeType)
        {
            return eventDef.GetCLRAttributes(containingCLRType, clrAttributeType, false).FirstOrDefault();
        }

        internal static IEnumerable<Attribute> GetCLRAttributes(this IEventDefinition eventDef, Type containingCLRType,
            Type clrAttributeType)
        {
            return GetCLRAttributes(eventDef, containingCLRType, clrAttributeType, false);
        }

        internal static IEnumerable<Attribute> GetCLRAttributes(this IEventDefinition eventDef, Type containingCLRType,
            Type clrAttributeType, bool inherit)
        {
            // Matching runs lazily: nothing is looked up until the sequence is enumerated.
            var clrEvent = eventDef.GetCLREvent(containingCLRType);
            if (clrEvent != null)
            {
                foreach (object attribute in clrEvent.GetCustomAttributes(clrAttributeType, inherit))
                {
                    yield return (Attribute)attribute;
                }
            }
        }

        /// <summary>
        /// Events have no parameters to tell overloads apart, so the name alone selects the event.
        /// </summary>
        internal static EventInfo GetCLREvent(this IEventDefinition eventDef, Type containingCLRType)
        {
            return containingCLRType.GetEvents(BINDING_FLAGS).FirstOrDefault(e => e.Name == eventDef.Name.Value);
        }

        internal static bool IsStatic(this IEventDefinition eventDef)
        {
            // As for properties, the accessors tell: the adder first, the remover when there is no adder.
            if (eventDef.Adder != null)
            {
                return eventDef.Adder.ResolvedMethod.IsStatic;
            }
            else if (eventDef.Remover != null)
            {
                return eventDef.Remover.ResolvedMethod.IsStatic;
            }
            return false;
        }
    }
}
