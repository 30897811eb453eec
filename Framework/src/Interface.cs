/*
 * Two interfaces: one validates and returns a bool, the other decides per property name whether to
 * serialize it.
 */
using System.Windows.Forms;
namespace Framework
{	
	#region IValidate
	public interface IValidate 
	{
		bool Validate();
	}
	#endregion

	#region ISerializer
	public interface ISerializer 
	{
		bool ShouldSerialize(string propertyName);
	}
	#endregion
}
