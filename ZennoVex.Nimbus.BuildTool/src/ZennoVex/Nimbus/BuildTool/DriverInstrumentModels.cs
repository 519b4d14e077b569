/*
 * Reads instrument family and model names from a driver assembly. It finds the first class marked
 * with the families attribute and the first class marked with the models attribute, then collects
 * the non-empty string constants each class declares. The scan stops once both classes are found.
 * If either class is missing, its name list is empty. The models attribute itself also supplies
 * the default simulation model, read by property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZennoVex.Nimbus.BuildTool
{
    internal class DriverInstrumentModels
    {
        internal IEnumerable<string> FamilyNames { get; private set; }
        internal IEnumerable<string> ModelNames { get; private set; }
        internal string DefaultModelForSimulation { get; private set; }

        public DriverInstrumentModels (Assembly driverAssembly,
                                       Type instrumentFamiliesAttributeType,
                                       Type instrumentModelsAttributeType)
        {
            Type familyNameOwner = null;
            Type modelNameOwner = null;
            Attribute instrumentModelsAttr = null;

            foreach (Type type in driverAssembly.GetTypes().Where (t => t.IsClass))
            {
              object[] attrs = type.GetCustomAttributes (false);

              if (attrs.Length == 0)
                continue;

              if (familyNameOwner == null)
              {
                // Attribute types are compared exactly, so a subclass of the given attribute type
                // does not count.
                if (attrs.Any (a => a.GetType() == instrumentFamiliesAttributeType))
                  familyNameOwner = type;
              }

              if (modelNameOwner == null)
              {
                // This is reassigned only while no model owner is known, so its final value is the
                // attribute of the class that became modelNameOwner.
                instrumentModelsAttr = attrs.Where (a => a.GetType() == instrumentModelsAttributeType).Cast<Attribute>().FirstOrDefault();
                if (instrumentModelsAttr != null)
                  modelNameOwner = type;
              }

              if (familyNameOwner != null && modelNameOwner != null)
                break;
            }

            FamilyNames = GetLiteralStringFieldValues (familyNameOwner);
            ModelNames  = GetLiteralStringFieldValues (modelNameOwner);
            // DefaultModelForSimulation stays null when no class carries the models attribute.
            if (instrumentModelsAttr != null)
            {
              DynamicPropertyAccessor accessor = new DynamicPropertyAccessor (instrumentModelsAttr);
              DefaultModelForSimulation = accessor.Get<string> ("DefaultModelForSimulation");
            }
        }

        private List<string> GetLiteralStringFieldValues (Type targetType)
        {
            List<string> stringValues = new List<string>();

            if (targetType != null)
            {
                // Only non-public static fields declared on the type itself are read, so public
                // constants and constants of base classes are skipped.
                var flags = BindingFlags.Static |
                            BindingFlags.NonPublic |
                            BindingFlags.DeclaredOnly;

                var fields = from f in targetType.GetFields (flags)
                               where f.IsLiteral && (f.FieldType == typeof (string))
                               select f;

                foreach (FieldInfo field in fields)
                {
                  string strVal = field.GetRawConstantValue() as string;
                  if (!string.IsNullOrEmpty (strVal))
                    stringValues.Add (strVal);
                }
            }
            return stringValues;
        }
    }
}
