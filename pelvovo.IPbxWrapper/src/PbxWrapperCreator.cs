namespace pelvovo.IPbxWrapper
{
	/// <summary>
	/// Objects of this class can create IPbxWrapper objects.
	/// </summary>
	public class PbxWrapperCreator : IPbxWrapperCreator
	{
		/// <summary>
		/// Creates an IPbxWrapper object.
		/// </summary>
		/// <param name="form">reference to a GUI.</param>
		/// <returns>a reference to an IPbxWrapper object.</returns>
		public IPbxWrapper create(IGui form)
		{
			// Every call returns a new, independent wrapper bound to the given GUI.
			return new PbxWrapper(form);
		}
	}
}
