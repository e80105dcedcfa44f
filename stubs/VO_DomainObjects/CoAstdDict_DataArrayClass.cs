// Stand-in for the view objects' domain object type library (VO_DomainObjects), whose interop
// assembly is not here: only the members the callers use.
namespace VO_DomainObjects
{
	/// <summary>
	/// Keeps the attributes and a copy of the samples set on it.
	/// </summary>
	public class CoAstdDict_DataArrayClass : CoAstdDict_DataArray
	{
		private float[] m_Data = new float[0];

		public CoAstdDict_DataArrayClass()
		{
			Attributes = new CoAstdDict_DataAttributesClass();
		}

		public IAstdDict_DataAttributes Attributes { get; set; }

		public float[] Data
		{
			get { return m_Data; }
		}

		public unsafe void SetDataFloat(int lCount, ref float pData)
		{
			float[] data = new float[lCount];
			fixed (float* source = &pData)
			{
				for (int i = 0; i < lCount; i++)
				{
					data[i] = source[i];
				}
			}
			m_Data = data;
		}
	}
}
