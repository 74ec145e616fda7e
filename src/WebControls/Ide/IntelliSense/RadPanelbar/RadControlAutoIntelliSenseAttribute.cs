using System;
using Telerik.WebControls;

namespace Telerik.WebControls.Ide.IntelliSense.RadPanelbar
{
    /// <summary>
    /// Marks a class with the namespace to expose for IntelliSense resolution.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class , AllowMultiple=false)]
internal class RadControlAutoIntelliSenseAttribute : Attribute
    {
        /// <summary>
        /// Stays empty unless the constructor sets it; a null argument is stored as null.
        /// </summary>
        private string _ControlSpecifficNamespace = string.Empty;
                
        /// <summary>
        /// Creates a new instance of RadControlAutoIntelliSenseAttribute.
        /// </summary>
        /// <param name="intellisenseNamespace">Specifies the namespace to expose for IntelliSense resolution.</param>
public RadControlAutoIntelliSenseAttribute(string intellisenseNamespace)
        {
            this._ControlSpecifficNamespace = intellisenseNamespace;
        }

        /// <summary>
        /// Namespace handed to IntelliSense resolution for the marked class.
        /// </summary>
        public string ControlSpecifficNamespace
        {
            get { return _ControlSpecifficNamespace; }
        }
    }
}
