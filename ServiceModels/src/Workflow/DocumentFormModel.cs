/*
 * Describes a screen form as a tree that Item serializes whole. DocumentFormModel holds the form's
 * codes and one UiComponent, which lists actions, fields and tabs. Each TabDocumentForm can hold
 * fields, grids, buttons and further tabs. FieldDocumentForm carries a field's value, default,
 * mask and validation strings plus independent display flags. idData falls back to Rcd, and Item
 * tags the result GetDocumentFormWorkflow.
 */
using Core.Common;
using static Core.Common.JSON;
using Service.Models.Profile;
using System.Collections.Generic;

namespace Service.Models.Workflow
{
    public class DocumentFormModel
    {
        public long Rcd { get; set; }
        public string FormStyle { get; set; }
        public long ScreenForm { get; set; }
        public long CodeDocument { get; set; }
        public long CodeBusinessProcess { get; set; }
        public UiComponent UiComponent { get; set; }
        private long _idData;
        public long idData
        {
            // Copies Rcd on the first read where _idData is 0. Rcd 15 gives 15, and a later change
            // to Rcd leaves 15 in place. While Rcd is still 0, the copy is retried on each read.
            get { if (_idData == 0) _idData = Rcd; return _idData; }
            set { _idData = value; }
        }

        [Ignore]
        public StoreItem Item => new StoreItem() { data = JSON.Serialize(this), ID = idData, RTYPE = StoreType.GetDocumentFormWorkflow };
    }

    public class UiComponent
    {
        public string Id { get; set; }
        public string Caption { get; set; }
        public List<ActionDocumentForm> Actions { get; set; }
        /// <summary>
        /// Top-level Fields sit beside Tabs, so fields can appear at either level, and code that
        /// gathers all fields has to walk both.
        /// </summary>
        public List<FieldDocumentForm> Fields { get; set; }
        public List<TabDocumentForm> Tabs { get; set; }
        public ParameterDocumentForm Parameters { get; set; }
        public SettingDocumentForm Settings { get; set; }
        public string Style { get; set; }

    }
    public class ActionDocumentForm
    {

    }

    public class ParentDocumentForm
    {
    }

    public class DependencyDocumentForm
    {
    }

    public class EventDocumentForm
    {
    }

    public class FieldDocumentForm
    {
        public string Id { get; set; }
        public string Caption { get; set; }
        public string Value { get; set; }
        public string TypeUI { get; set; }
        public List<ParentDocumentForm> Parent { get; set; }
        public string Default { get; set; }
        /// <summary>
        /// Enable, ReadOnly, Hide, Required and the other flags are separate bools with no defaults
        /// set. A newly constructed field is therefore disabled, not read-only and not hidden until
        /// they are assigned.
        /// </summary>
        public bool Enable { get; set; }
        public bool ReadOnly { get; set; }
        public bool Hide { get; set; }
        public bool Required { get; set; }
        public bool Editing { get; set; }
        public bool Footer { get; set; }
        public string Validation { get; set; }
        public string Mask { get; set; }
        public bool Plaintext { get; set; }
        public string PrimaryKey { get; set; }
        public List<DependencyDocumentForm> Dependencies { get; set; }
        public string KindUI { get; set; }
        public bool Statefull { get; set; }
        public List<EventDocumentForm> Events { get; set; }
        public SettingDocumentForm Settings { get; set; }
        public string Style { get; set; }

    }
    public class TabDocumentForm
    {
        public string Id { get; set; }
        public string Caption { get; set; }
        public MenuDocumentForm Menu { get; set; }
        public List<FieldDocumentForm> Fields { get; set; }
        public List<RegistrieDocumentForm> Registries { get; set; }
        public List<TreeGridDocumentForm> TreeGrids { get; set; }
        public List<HierGridDocumentForm> HierGrids { get; set; }
        /// <summary>
        /// Tabs nest recursively with no depth limit, and any list may be null, so traversal has to
        /// check each list before descending.
        /// </summary>
        public List<TabDocumentForm> Tabs { get; set; }
        public List<ButtonDocumentForm> Buttons { get; set; }
        public SettingDocumentForm Settings { get; set; }
        public string Style { get; set; }
    }

    public class MenuDocumentForm
    {
    }

    public class RegistrieDocumentForm
    {
    }

    public class TreeGridDocumentForm
    {
    }

    public class HierGridDocumentForm
    {
    }

    public class ButtonDocumentForm
    {
    }

    public class ParameterDocumentForm
    {

    }
    public class SettingDocumentForm
    {
        public string Width { get; set; }
        public string Height { get; set; }
    }
}
