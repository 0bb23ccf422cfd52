/*
 * Adds a "Testuj warunek" toolbar action on absence mappings that checks whether a chosen absence
 * resolves to the mapping under the cursor. The action first shows a parameter form where the user
 * picks an absence. The form's callback then reads the navigator's focused row. It compares that
 * row with what the module's mapping lookup returns for the chosen absence and reports the outcome
 * as a message. IsEnabledTest and IsVisibleTest gate the action by focused row and page.
 */
using System;
using Soneta.Business;
using Soneta.Kalend;
using Soneta.Types;
using DorbeNor.Enova.Export.VALTARO;
using Soneta.Core;
using System.IO;
using Newtonsoft.Json;

[assembly: Worker(typeof(DorbeNor.Enova.Export.VALTARO.TestAbsenceConditionWorker), typeof(DorbeNor.Enova.Export.VALTARO.AbsMappings))]

namespace DorbeNor.Enova.Export.VALTARO
{
    public class TestAbsenceConditionWorker
    {
        /// <summary>
        /// Parameter form for Test: the user must pick a Nieobecnosc, and its lookup list comes
        /// from GetListNieobecnosc.
        /// </summary>
        public class TestAbsenceConditionWorkerParams : ContextBase
        {
            private class ReadOnlyViewInfo : ViewInfo
            {
                public ReadOnlyViewInfo()
                {
                    this.ResourceName = "TestAbsenceConditionWorkerParamsNieobecnosci";
                    this.ReadOnly = true;
                }
            }

            public TestAbsenceConditionWorkerParams(Context context) : base(context)
            {
            }

            [Required, Caption("Nieobecność")]
            public Nieobecnosc Nieobecnosc { get; set; }

            /// <summary>
            /// Lookup source for Nieobecnosc: every absence from the WgZrodlo key with no row
            /// filter, shown through the read-only view declared by ReadOnlyViewInfo.
            /// </summary>
            public object GetListNieobecnosc()
            {
                var view = KalendModule.GetInstance(this).Nieobecnosci.WgZrodlo.CreateView();

                var item = new LookupInfo.TableItem(view, RowCondition.Empty, "Info");
                item.ViewInfoType = typeof(ReadOnlyViewInfo);
                return item;
            }
        }

        [Context]
        public Context Context { get; set; }

        [Action("Testuj warunek",
            Icon = ActionIcon.Information,
            Mode = default(ActionMode),
            Target = ActionTarget.ToolbarWithText)]
        public object Test()
        {
            return QueryContextInformation.Create(
                (TestAbsenceConditionWorkerParams parameters) =>
                {
                    // The focused row is read when the form is confirmed, not when the action
                    // starts; if it is not an AbsenceMapping, no message is returned.
                    var mapping = Context.Get<INavigatorContext>(false)?.FocusedRow as AbsenceMapping;
                    if (mapping == null) return null;

                    // Reference comparison: the condition counts as met only when the lookup
                    // returns this exact mapping, so a different mapping or null both report not
                    // met.
                    if (mapping.Module.AbsMappings.GetMapping(parameters.Nieobecnosc) != mapping)
                    {
                        return "Warunek nie jest spełniony";
                    }
                    else { 
                        return "Warunek jest spełniony"; 
                    }
                }
                );
        }

        /// <summary>
        /// The action stays disabled unless the focused row is an AbsenceMapping with a non-blank
        /// Condition, because there is nothing to test otherwise.
        /// </summary>
        public static bool IsEnabledTest(Context ctx)
        {
            var mapping = ctx.Get<INavigatorContext>(false)?.FocusedRow as AbsenceMapping;
            if (mapping == null) return false;
            return !string.IsNullOrWhiteSpace(mapping.Condition);
        }

        /// <summary>
        /// Shows the action only on the page whose XML name is "ExporterAbsences"; a null location
        /// hides it.
        /// </summary>
        public static bool IsVisibleTest(UILocation location)
        {
            if (location == null) return false;
            return location.PageXmlName == "ExporterAbsences";
        }
    }
}
