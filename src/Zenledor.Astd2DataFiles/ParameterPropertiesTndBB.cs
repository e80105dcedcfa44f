using Zenledor.DomainObjects;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Предназначен для доступа к свойствам известного параметра.
	/// В объектах данного класса содердатся информация, которая является общей для параметров разного типа.
	/// </summary>
	public class ParameterPropertiesTndBB : ParameterProperties
	{
		#region Public methods

		internal ParameterPropertiesTndBB()
		{
		}
		
		/// <summary>
		/// Copies this object's values into target through the base ParameterClone; target must
		/// already exist.
		/// </summary>
		internal void Clone(ParameterProperties target)
		{
			base.ParameterClone(target);
		}
		#endregion //Public methods
	}
}
