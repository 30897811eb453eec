/*
 * A class holding one static Hashtable shared by internal code.
 */
using System.Windows.Forms;
class InternalCache
{
	internal static System.Collections.Hashtable Table;
}
