/*
 * Describes one in-app purchase product keyed by its sku string, with a store type, a name, a
 * price and point amounts.
 */
namespace TELRELIN.GameData
{
    public class _IABDATA_ : _GAMEDATA_<string, _IABDATA_>
    {
        public enum Type
        {
            GooglePlay = 1,
            MyCard,
            IOS,
            PP,
            Alipay,
        }
		
        public string pSku = GetString("sku");
        public Type type = (Type)GetByte("type");
        public string pName = GetString("name");
        public int nPrice = GetInt("price");
        public int nPoint = GetInt("point");
        public int nFreePoint = GetInt("free_point");
		
		/// <summary>
		/// Supplies the base Load with a key function that reads the sku column and reports true
		/// only when the sku is non-empty.
		/// </summary>
		public static void Load( System.Collections.Generic.List<System.Collections.Hashtable> Data_list )
		{
			System.Collections.Generic.List<System.Collections.Hashtable> _Data_list = Data_list;
			KeyFunc _keyfunc = delegate( out string key )
			{ return (key= GetString("sku")) != string.Empty; };
			Load( _Data_list , _keyfunc );
		}
    }
}
