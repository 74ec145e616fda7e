/*
 * Gives designers access to DteServices for the active project: instances come only from
 * GetProjectManagementInstance and expose their DteServices through Services. The two static
 * helpers each build their own DteServices from a provider to read the active project's full path
 * or its BrowseURL property.
 */
using System;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Web.Configuration;
using System.Windows.Forms;
using System.Data.Design;
using Telerik.WebControls;

namespace Telerik.WebControls.Ide.Common.RadPanelbar
{
	internal class ProjectManagement
	{
		
		private DteServices _Services;

		#region Private Constructors

		private ProjectManagement(IServiceProvider provider)
		{
			_Services = new DteServices(provider);
		}
		
		private ProjectManagement(ControlDesigner designer, IServiceProvider provider)
		{
			_Services = new DteServices(designer,provider);
		}
		#endregion

		#region ProjectManagementInstance
		/// <summary>
		/// A provider is required and without one the result is null; the designer only decides
		/// which DteServices constructor is used.
		/// </summary>
		internal static ProjectManagement GetProjectManagementInstance(ControlDesigner designer, IServiceProvider provider)
		{
			if (designer == null && provider != null)
			{
				return new ProjectManagement(provider);
			}
			else if  (designer != null && provider != null)
			{
				return new ProjectManagement(designer, provider);
			}
			return null;
		}
		#endregion

		#region GetProjectFolder
		/// <summary>
		/// Get the project folder using GetActiveProjectFullPath from the DteServices class.
		/// </summary>
		
		internal static string GetProjectFolder(IServiceProvider provider)
		{
			DteServices dte = new DteServices(provider);
			return dte.GetActiveProjectFullPath();
		}
		#endregion

		#region GetProjectVirtualFolder
		/// <summary>
		/// Get the project virtual folder from the BrowseURL project property using the DteServices class.
		/// </summary>
		internal static string GetProjectVirtualFolder(IServiceProvider provider)
		{
			// A null provider or a missing BrowseURL property gives an empty string, while a
			// property value that is not a string gives null through the as cast.
			if (provider != null)
			{
				DteServices dte = new DteServices(provider);  
				dte.GetActiveProjectProperties();
				object property = null;

				property = dte.GetProjectPropertyByName("BrowseURL");
				if (property != null)
				{
					return dte.GetProjectPropertyValue(property) as string; 
				}                                
			}
			return string.Empty; 
		}

		#endregion
		
		#region Properties
		public DteServices Services
		{
			get
			{
				return _Services;
			}
		}
		#endregion
    }
}
