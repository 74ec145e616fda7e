/*
 * Declares a late-bound call delegate and a string serialization interface.
 */
namespace Telerik.WebControls.Serialization.Panelbar
{
	internal delegate object DynamicMethodDelegate( object target, object[] args );

	internal interface IClientObject
	{
		string Serialize();
	}
}
