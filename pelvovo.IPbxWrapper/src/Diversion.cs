/*
 * Diversion holds one diversion setting: its type, the dest_e164 and dest_h323 destinations and an
 * xml string. Each value is exposed as both a public field and a property.
 */
namespace pelvovo.IPbxWrapper
{
	internal class Diversion : IDiversion
	{
		public IDiversionType	p_type;
		public string			p_dest_e164;
		public string			p_dest_h323;
		public string			p_xml;

		public IDiversionType	type		{ get { return this.p_type; }		set { this.p_type = value; } }
		public string			dest_e164	{ get { return this.p_dest_e164; }	set { this.p_dest_e164 = value; } }
		public string			dest_h323	{ get { return this.p_dest_h323; }	set { this.p_dest_h323 = value; } }
		public string			xml			{ get { return this.p_xml; }		set { this.p_xml = value; } }

		public Diversion()
		{
		}
	}
}
