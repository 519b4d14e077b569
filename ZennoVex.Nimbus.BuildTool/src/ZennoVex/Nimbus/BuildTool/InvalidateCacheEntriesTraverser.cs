/*
 * Collects, for each driver method or property marked with one or more InvalidateCacheEntries
 * attributes, the distinct cache keys those attributes list. Both visit overrides feed
 * ProcessDriverMethodOrProperty, which fills the shared CachedPropertyInvalidators map. Nothing
 * here removes entries, and a repeated visit to the same member only adds keys that are new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using ZennoVex.Cil.Extensions;
using ZennoVex.IviComDriver.CodeGenerators;
using ZennoVex.IviDriver.CodeGenerators;
using ZennoVex.IviNetDriver.CodeGenerators;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    class InvalidateCacheEntriesTraverser : DriverMemberTraverser
    {
        public InvalidateCacheEntriesTraverser(ICodeGeneratorHost codeGeneratorHost)
            : base(codeGeneratorHost)
        {
            CachedPropertyInvalidators = new Dictionary<ITypeDefinitionMember, List<string>>();
        }

        /// <summary>
        /// Maps each member that had at least one invalidation attribute to its keys in first-seen
        /// order; members without the attribute get no entry.
        /// </summary>
        public Dictionary<ITypeDefinitionMember, List<string>> CachedPropertyInvalidators { get; set; }

        /// <summary>
        /// Attributes are read against CurrentCLRDriverType from the base class, and members
        /// without the attribute are skipped, so no empty list is ever stored for them.
        /// </summary>
        protected sealed override void VisitDriverMethod(IMethodDefinition methodDefinition)
        {
            List<Attribute> invalidateAttributes = methodDefinition.GetCLRAttributes(CurrentCLRDriverType,
                                                                       CodeGeneratorHost.ClrDriverTypes.
                                                                           InvalidateCacheEntriesAttribute).ToList();
            if (invalidateAttributes.Count > 0)
            {
                ProcessDriverMethodOrProperty(methodDefinition, invalidateAttributes);
            }
        }

        protected sealed override void VisitDriverProperty(IPropertyDefinition propertyDefinition)
        {
            List<Attribute> invalidateAttributes = propertyDefinition.GetCLRAttributes(CurrentCLRDriverType,
                                                                       CodeGeneratorHost.ClrDriverTypes.
                                                                           InvalidateCacheEntriesAttribute).ToList();
            if (invalidateAttributes.Count > 0)
            {
                ProcessDriverMethodOrProperty(propertyDefinition, invalidateAttributes);
            }
        }

        private void ProcessDriverMethodOrProperty(ITypeDefinitionMember memberDefinition, IEnumerable<Attribute> invalidateAttributes)
        {
            List<string> invalidateKeys;
            // The list is reused when the member has already been seen, so keys from a later visit
            // are merged into it instead of replacing the earlier ones.
            if (!CachedPropertyInvalidators.TryGetValue(memberDefinition, out invalidateKeys))
            {
                //No entry found in dictionary. Need to add one for this property.
                invalidateKeys = new List<string>();
                CachedPropertyInvalidators.Add(memberDefinition, invalidateKeys);
            }

            foreach (Attribute invalidateAttribute in invalidateAttributes)
            {
                //Extract the invalidation key string array and add its contents to the cached property invalidators
                DynamicPropertyAccessor invalidateAttributeAccessor = new DynamicPropertyAccessor(invalidateAttribute);
                // Keys is read by name from each attribute. With two attributes listing {A, B} and
                // {B, C}, the member ends with [A, B, C].
                var invalidateKeysValue = invalidateAttributeAccessor.Get<IList<string>>("Keys");

                foreach (string invalidateKey in invalidateKeysValue)
                {
                    //Add invalidate key value to list of cached property invalidators, ignoring duplicates.
                    if (!invalidateKeys.Contains(invalidateKey))
                    {
                        invalidateKeys.Add(invalidateKey);
                    }
                }
            }
        }
    }
}
