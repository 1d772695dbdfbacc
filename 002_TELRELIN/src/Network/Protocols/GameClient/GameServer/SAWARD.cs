/*
 * Defines a set of message classes for awards, adventurer locking, activity lists and server
 * switch settings, each with the same five-step shape over ProtocolBase. The constructor stamps
 * the message's ProtocolID, DefaultPack builds a fresh BinaryPacker and stores the result in Data,
 * and PackMembers writes the base members and then each field in declared order. DefaultUnpack and
 * UnpackMembers read the same fields back in that same order. DefaultToString and DefaultParse
 * give a comma-separated text form whose field order must match too. Nested messages such as
 * DB_ACTIVITY_DATA and DB_SWITCH_DATA are carried inside others through the same pack, unpack and
 * parse calls.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// C2M_SaveAward
	/// </summary>
	public class C2M_SaveAward : ProtocolBase
	{
				
		/// <summary>
		/// Award identifier, written as an unsigned 32-bit value straight after the base members
		/// and shown as lowercase hex in the text form.
		/// </summary>
		public uint uAwardID;					
				
		/// <summary>
		/// One-byte type code, so it only holds 0 to 255; it follows uAwardID both on the wire and
		/// in text.
		/// </summary>
		public byte cType;					
								
		/// <summary>
		/// Only the message tag is set here; uAwardID and cType start at 0 until assigned or
		/// unpacked.
		/// </summary>
		public C2M_SaveAward()
		{
			ID = ProtocolID.C2M_SaveAward;
		}
		
		public override void DefaultPack(bool packID)
		{
			// A new packer on each call means Data is rebuilt from scratch rather than appended to
			// when DefaultPack runs twice.
			BinaryPacker packer = new BinaryPacker();
			// The tag goes in front only when packID is true, and DefaultUnpack must then be
			// called with unpackID true. If the flags differ, the tag is read as field data or
			// field data is read as the tag.
			if (packID)
				packer.PackU32((uint)ID);
			// PackMembers is virtual, so a subclass override adds its own fields after these.
			PackMembers(ref packer);
			// Data keeps only the latest packed buffer, and anything that sends this message reads
			// it from there.
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members go first, and UnpackMembers reads them first as well; swapping this
			// order on one side only would shift every later field.
			base.PackMembers(ref packer);

            packer.Pack_uint32(uAwardID);										

            packer.Pack_byte(cType);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			// Records how far the unpacker got, so a caller can see where this message ended
			// inside a longer buffer.
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            // Reads must follow the exact order of PackMembers: uAwardID, then cType.
            uAwardID	= Unpacker.Get_uint32();										

            cType	= Unpacker.Get_byte();													

		}
		
		public override string DefaultToString()
		{
			// The base text is wrapped in braces only when it is non-empty, so with an empty base
			// and uAwardID 255, cType 3 the result is "ff,3,".
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			t = t + uAwardID.ToString("x") + ",";								
			
			t = t + cType.ToString("x") + ",";									
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field unchanged.
			if (p == string.Empty)
				return true;
				
            // Reading p[0] is safe only because the empty case has already returned.
            if (p[0] == '{')
            {
                p = p.Substring(1);

                // A leading brace means the base part was written, so the base parser consumes it
                // from p first.
                if (!base.DefaultParse(ref p))
                    return false;

                // Skips to just past the first "}," so parsing resumes at this class's own fields;
                // if none is found, p stays where the base parser left it.
                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            // Each Parse call takes one field from the front of p. The first failure returns
            // false, and fields already parsed keep their new values.
            if (!ProtocolBase.ParseUInt(ref p, ref uAwardID))		return false;															
            if (!ProtocolBase.ParseByte(ref p, ref cType))		return false;																
			return true;
		}		
	}	
	
	/// <summary>
	/// M2C_SaveAward
	/// </summary>
	public class M2C_SaveAward : ProtocolBase
	{
				
		/// <summary>
		/// Same award identifier as in C2M_SaveAward, placed first after the base members.
		/// </summary>
		public uint uAwardID;					
				
		/// <summary>
		/// Nested adventurer record, null until assigned, unpacked or parsed.
		/// </summary>
		public M2C_DB_ADVENTURER_DATA Card;					
				
		/// <summary>
		/// Type byte, written after Card rather than next to uAwardID as in C2M_SaveAward.
		/// </summary>
		public byte cType;					
								
		public M2C_SaveAward()
		{
			ID = ProtocolID.M2C_SaveAward;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            packer.Pack_uint32(uAwardID);										

            // The nested record is packed with false, and UnpackMembers reads it with
            // GetProtocolBase(false); both sides must pass the same flag.
            packer.PackProtocolBase(Card, false);														

            packer.Pack_byte(cType);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            uAwardID	= Unpacker.Get_uint32();										

            // A new Card instance replaces any earlier one on every unpack.
            Card	= Unpacker.GetProtocolBase<M2C_DB_ADVENTURER_DATA>(false);													

            cType	= Unpacker.Get_byte();													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			t = t + uAwardID.ToString("x") + ",";								
			
			// Card must be set before this call because ToString is called on it directly; its
			// text is wrapped in braces so the nested fields stay grouped.
			t = t + "{" + Card.ToString() + "},";								
			
			t = t + cType.ToString("x") + ",";									
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            if (!ProtocolBase.ParseUInt(ref p, ref uAwardID))		return false;															
            // The out parameter means Card is always reassigned by this call, whether or not it
            // succeeds.
            if (!ProtocolBase.ParseProtocol(ref p, out Card))		return false;																
            if (!ProtocolBase.ParseByte(ref p, ref cType))		return false;																
			return true;
		}		
	}	
	
	/// <summary>
	/// M2A_SaveAward
	/// </summary>
	public class M2A_SaveAward : ProtocolBase
	{
				
		/// <summary>
		/// Signed 64-bit login identifier, placed before the award identifier.
		/// </summary>
		public Int64 lLoginID;					
				
		/// <summary>
		/// Award identifier, packed after lLoginID.
		/// </summary>
		public uint uAwardID;					
								
		public M2A_SaveAward()
		{
			ID = ProtocolID.M2A_SaveAward;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            // The field order is lLoginID then uAwardID, and UnpackMembers below reads them in
            // that order.
            packer.Pack_int64(lLoginID);											

            packer.Pack_uint32(uAwardID);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            lLoginID	= Unpacker.Get_int64();													

            uAwardID	= Unpacker.Get_uint32();													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			// ToString("x") on a negative Int64 prints its two's complement form, so -1 becomes
			// "ffffffffffffffff".
			t = t + lLoginID.ToString("x") + ",";								
			
			t = t + uAwardID.ToString("x") + ",";								
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            // lLoginID is parsed before uAwardID, matching the text order above.
            if (!ProtocolBase.ParseLong(ref p, ref lLoginID))		return false;															
            if (!ProtocolBase.ParseUInt(ref p, ref uAwardID))		return false;															
			return true;
		}		
	}	
	
	/// <summary>
	/// M2A_DelActivitySoloAward
	/// </summary>
	public class M2A_DelActivitySoloAward : ProtocolBase
	{
				
		/// <summary>
		/// Login identifier, the first field after the base members.
		/// </summary>
		public Int64 lLoginID;					
				
		/// <summary>
		/// Identifier of the entry to remove, packed as an unsigned 32-bit value after lLoginID.
		/// </summary>
		public uint uID;					
								
		public M2A_DelActivitySoloAward()
		{
			ID = ProtocolID.M2A_DelActivitySoloAward;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            // The layout is the same as M2A_SaveAward, int64 then uint32, so only the tag tells
            // the two apart when packID is used.
            packer.Pack_int64(lLoginID);											

            packer.Pack_uint32(uID);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            lLoginID	= Unpacker.Get_int64();													

            // The order must stay lLoginID then uID to match PackMembers.
            uID	= Unpacker.Get_uint32();													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			t = t + lLoginID.ToString("x") + ",";								
			
			// uID is shown in hex, so uID 16 appears as "10".
			t = t + uID.ToString("x") + ",";								
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            if (!ProtocolBase.ParseLong(ref p, ref lLoginID))		return false;															
            // uID is the last field; any text left after it is ignored and the method still
            // returns true.
            if (!ProtocolBase.ParseUInt(ref p, ref uID))		return false;															
			return true;
		}		
	}	
	
	/// <summary>
	/// C2M_LockAdventurer
	/// </summary>
	public class C2M_LockAdventurer : ProtocolBase
	{
				
		/// <summary>
		/// Signed 64-bit identifier of the adventurer being locked or unlocked.
		/// </summary>
		public Int64 lUniqueID;					
				
		/// <summary>
		/// Lock flag, packed as a boolean after lUniqueID.
		/// </summary>
		public bool bIsLock;					
								
		public C2M_LockAdventurer()
		{
			ID = ProtocolID.C2M_LockAdventurer;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            packer.Pack_int64(lUniqueID);											

            // Written with Pack_boolean and read back with Get_boolean; the two calls must stay
            // paired.
            packer.Pack_boolean(bIsLock);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            lUniqueID	= Unpacker.Get_int64();													

            bIsLock	= Unpacker.Get_boolean();													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			t = t + lUniqueID.ToString("x") + ",";								
			
			// The flag appears as "1" for true and "0" for false, not as hex like the other
			// fields.
			t = t + (bIsLock?"1":"0") + ",";									
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            if (!ProtocolBase.ParseLong(ref p, ref lUniqueID))		return false;															
            // The lock flag is parsed from the text form produced above.
            if (!ProtocolBase.ParseBool(ref p, ref bIsLock))		return false;															
			return true;
		}		
	}	
	
	/// <summary>
	/// M2C_LockAdventurer
	/// </summary>
	public class M2C_LockAdventurer : ProtocolBase
	{
				
		/// <summary>
		/// Same identifier as in C2M_LockAdventurer; both classes make identical pack calls, so
		/// their field bytes match and only the tag differs.
		/// </summary>
		public Int64 lUniqueID;					
				
		/// <summary>
		/// Lock flag carried back with the same position and encoding as in C2M_LockAdventurer.
		/// </summary>
		public bool bIsLock;					
								
		public M2C_LockAdventurer()
		{
			ID = ProtocolID.M2C_LockAdventurer;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            // lUniqueID must come before bIsLock here and in UnpackMembers.
            packer.Pack_int64(lUniqueID);											

            packer.Pack_boolean(bIsLock);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            lUniqueID	= Unpacker.Get_int64();													

            bIsLock	= Unpacker.Get_boolean();													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			t = t + lUniqueID.ToString("x") + ",";								
			
			// The flag is written as "1" or "0" in text.
			t = t + (bIsLock?"1":"0") + ",";									
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            if (!ProtocolBase.ParseLong(ref p, ref lUniqueID))		return false;															
            // bIsLock is parsed last, after lUniqueID has advanced p.
            if (!ProtocolBase.ParseBool(ref p, ref bIsLock))		return false;															
			return true;
		}		
	}	
	
	/// <summary>
	/// DB_ACTIVITY_DATA
	/// </summary>
	public class DB_ACTIVITY_DATA : ProtocolBase
	{
				
		/// <summary>
		/// Activity identifier, the first field after the base members.
		/// </summary>
		public uint uID;					
				
		/// <summary>
		/// Starts as an empty string rather than null, so a newly built record already has a value
		/// to pack or print.
		/// </summary>
		public string pActivityName = string.Empty;					
				
		/// <summary>
		/// One-byte activity type code.
		/// </summary>
		public byte cType;					
				
		/// <summary>
		/// Start time, a signed 64-bit value.
		/// </summary>
		public Int64 lStartTime;					
				
		/// <summary>
		/// End time, a signed 64-bit value packed right after lStartTime.
		/// </summary>
		public Int64 lEndTime;					
				
		/// <summary>
		/// Starts as an empty array rather than null; it is replaced wholesale on unpack or parse.
		/// </summary>
		public int[] nParam = new int[0];					
				
		/// <summary>
		/// Signed 64-bit value packed after the parameter array.
		/// </summary>
		public Int64 lOpendiff;					
				
		/// <summary>
		/// Open flag, the last field of the record.
		/// </summary>
		public bool bOpen;					
								
		public DB_ACTIVITY_DATA()
		{
			ID = ProtocolID.DB_ACTIVITY_DATA;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            packer.Pack_uint32(uID);										

            // Eight fields follow in a fixed order that UnpackMembers, DefaultToString and
            // DefaultParse all repeat; adding a field means changing all four in the same
            // position.
            packer.Pack_string(pActivityName);											

            packer.Pack_byte(cType);													

            packer.Pack_int64(lStartTime);											

            packer.Pack_int64(lEndTime);											

            // The int array is packed as one unit through PackArray and read back with
            // GetArray_int32.
            packer.PackArray(nParam);														

            packer.Pack_int64(lOpendiff);											

            packer.Pack_boolean(bOpen);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            uID	= Unpacker.Get_uint32();										

            // Reads the name in the same place Pack_string wrote it, between uID and cType.
            pActivityName	= Unpacker.Get_string();														

            cType	= Unpacker.Get_byte();													

            lStartTime	= Unpacker.Get_int64();													

            lEndTime	= Unpacker.Get_int64();													

            // A new array replaces nParam, so earlier references to the old array do not see the
            // unpacked values.
            nParam	= Unpacker.GetArray_int32();																

            lOpendiff	= Unpacker.Get_int64();													

            bOpen	= Unpacker.Get_boolean();													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			t = t + uID.ToString("x") + ",";								
			
			// The name is written as is, without hex conversion or quotes.
			t = t +  pActivityName + ",";								
			
			t = t + cType.ToString("x") + ",";									
			
			t = t + lStartTime.ToString("x") + ",";								
			
			t = t + lEndTime.ToString("x") + ",";								
			
			// The array is turned into text by the shared ArrayToString helper, and ParseArray in
			// DefaultParse reads it back.
			t = t + ProtocolBase.ArrayToString(nParam) + ",";								
			
			t = t + lOpendiff.ToString("x") + ",";								
			
			t = t + (bOpen?"1":"0") + ",";									
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            // The eight Parse calls follow the same order as the text written above; the first
            // failure stops parsing.
            if (!ProtocolBase.ParseUInt(ref p, ref uID))		return false;															
            if (!ProtocolBase.ParseString(ref p, ref pActivityName))		return false;															
            if (!ProtocolBase.ParseByte(ref p, ref cType))		return false;															
            if (!ProtocolBase.ParseLong(ref p, ref lStartTime))		return false;															
            if (!ProtocolBase.ParseLong(ref p, ref lEndTime))		return false;															
            if (!ProtocolBase.ParseArray(ref p, out nParam))		return false;																
            if (!ProtocolBase.ParseLong(ref p, ref lOpendiff))		return false;															
            if (!ProtocolBase.ParseBool(ref p, ref bOpen))		return false;															
			return true;
		}		
	}	
	
	/// <summary>
	/// A2M_AllActivity
	/// </summary>
	public class A2M_AllActivity : ProtocolBase
	{
				
		/// <summary>
		/// Activity records, null until unpacked or parsed, since there is no initializer.
		/// </summary>
		public DB_ACTIVITY_DATA[] activityData;					
				
		/// <summary>
		/// Award records for the activities, also null until filled.
		/// </summary>
		public DB_ACTIVITYAWARD_DATA[] activityAwardData;					
				
		/// <summary>
		/// Draw activity records, also null until filled.
		/// </summary>
		public DB_DRAWACTIVITY_DATA[] DrawActivityData;					
								
		public A2M_AllActivity()
		{
			ID = ProtocolID.A2M_AllActivity;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
            
            // The three arrays are packed in a fixed order, and UnpackMembers relies on that order
            // to know which element type to build.
            packer.PackArray(activityData);												

            packer.PackArray(activityAwardData);												

            packer.PackArray(DrawActivityData);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
     
            // The generic argument chooses the element type, so each call must name the type
            // packed in that position.
            activityData = Unpacker.GetArray_ProtocolBase<DB_ACTIVITY_DATA>();												

            activityAwardData = Unpacker.GetArray_ProtocolBase<DB_ACTIVITYAWARD_DATA>();												

            DrawActivityData = Unpacker.GetArray_ProtocolBase<DB_DRAWACTIVITY_DATA>();													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			// Each array goes through ArrayToString, followed by a comma separator.
			t = t + ProtocolBase.ArrayToString(activityData) + ",";								
			
			t = t + ProtocolBase.ArrayToString(activityAwardData) + ",";								
			
			t = t + ProtocolBase.ArrayToString(DrawActivityData) + ",";								
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            // ParseArray assigns each out array in turn, so a failure on a later array still
            // leaves the earlier ones replaced.
            if (!ProtocolBase.ParseArray(ref p, out activityData))		return false;																
            if (!ProtocolBase.ParseArray(ref p, out activityAwardData))		return false;																
            if (!ProtocolBase.ParseArray(ref p, out DrawActivityData))		return false;																
			return true;
		}		
	}	
	
	/// <summary>
	/// C2M_GetActivity
	/// </summary>
	public class C2M_GetActivity : ProtocolBase
	{
				
		/// <summary>
		/// Degree value sent with the request, as an unsigned 32-bit value.
		/// </summary>
		public uint uDegree;					
								
		public C2M_GetActivity()
		{
			ID = ProtocolID.C2M_GetActivity;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            // This is the only field after the base members.
            packer.Pack_uint32(uDegree);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            uDegree	= Unpacker.Get_uint32();													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			// uDegree is shown in hex, so 10 becomes "a".
			t = t + uDegree.ToString("x") + ",";								
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            // A single field is parsed, and p advances past it.
            if (!ProtocolBase.ParseUInt(ref p, ref uDegree))		return false;															
			return true;
		}		
	}	
	
	/// <summary>
	/// M2C_GetActivity
	/// </summary>
	public class M2C_GetActivity : ProtocolBase
	{
				
		/// <summary>
		/// Degree value, placed first after the base members.
		/// </summary>
		public uint uDegree;					
				
		/// <summary>
		/// Activity records, null until unpacked or parsed.
		/// </summary>
		public DB_ACTIVITY_DATA[] activityData;					
				
		/// <summary>
		/// Per-entry minute values, starting as an empty array rather than null.
		/// </summary>
		public uint[] uTimeDiffMinute = new uint[0];					
								
		public M2C_GetActivity()
		{
			ID = ProtocolID.M2C_GetActivity;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            packer.Pack_uint32(uDegree);										

            // The order is uDegree, activityData, uTimeDiffMinute, and UnpackMembers below must
            // read them in that order.
            packer.PackArray(activityData);												

            packer.PackArray(uTimeDiffMinute);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            uDegree	= Unpacker.Get_uint32();										

            activityData = Unpacker.GetArray_ProtocolBase<DB_ACTIVITY_DATA>();												

            // Returns a new uint array that replaces the initial empty one.
            uTimeDiffMinute	= Unpacker.GetArray_uint32();																

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			t = t + uDegree.ToString("x") + ",";								
			
			t = t + ProtocolBase.ArrayToString(activityData) + ",";								
			
			// Both arrays are written through ArrayToString in the same order as the wire layout.
			t = t + ProtocolBase.ArrayToString(uTimeDiffMinute) + ",";								
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            if (!ProtocolBase.ParseUInt(ref p, ref uDegree))		return false;															
            if (!ProtocolBase.ParseArray(ref p, out activityData))		return false;																
            // The minute array is parsed last, after activityData.
            if (!ProtocolBase.ParseArray(ref p, out uTimeDiffMinute))		return false;																
			return true;
		}		
	}	
	
	/// <summary>
	/// A2M_AllServerValueSwitch
	/// </summary>
	public class A2M_AllServerValueSwitch : ProtocolBase
	{
				
		/// <summary>
		/// Nested switch record, null until assigned, unpacked or parsed.
		/// </summary>
		public DB_SWITCH_DATA switchData;					
								
		public A2M_AllServerValueSwitch()
		{
			ID = ProtocolID.A2M_AllServerValueSwitch;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            // Packed with false and read back with GetProtocolBase(false); the flags on both sides
            // must agree.
            packer.PackProtocolBase(switchData, false);														

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            // A fresh DB_SWITCH_DATA is built on each unpack.
            switchData	= Unpacker.GetProtocolBase<DB_SWITCH_DATA>(false);													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			// switchData must be set first because its ToString is called directly; its text is
			// enclosed in braces.
			t = t + "{" + switchData.ToString() + "},";								
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            // switchData is always reassigned through the out parameter.
            if (!ProtocolBase.ParseProtocol(ref p, out switchData))		return false;																
			return true;
		}		
	}	
	
	/// <summary>
	/// DB_SWITCH_DATA
	/// </summary>
	public class DB_SWITCH_DATA : ProtocolBase
	{
				
		/// <summary>
		/// Five one-byte switch values come first, each limited to 0 to 255.
		/// </summary>
		public byte cIOSVitemSwitch;					
				
		public byte cTeamBossSwitch;					
				
		public byte cExploreSwitch;					
				
		public byte cPVPSwitch;					
				
		public byte cItemSwitch;					
				
		/// <summary>
		/// Signed 64-bit value placed after the five switch bytes.
		/// </summary>
		public Int64 lAwardResetTime;					
								
		public DB_SWITCH_DATA()
		{
			ID = ProtocolID.DB_SWITCH_DATA;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

            // The five bytes are packed in declared order, then lAwardResetTime; UnpackMembers
            // mirrors this order exactly.
            packer.Pack_byte(cIOSVitemSwitch);													

            packer.Pack_byte(cTeamBossSwitch);													

            packer.Pack_byte(cExploreSwitch);													

            packer.Pack_byte(cPVPSwitch);													

            packer.Pack_byte(cItemSwitch);													

            packer.Pack_int64(lAwardResetTime);													

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

            cIOSVitemSwitch	= Unpacker.Get_byte();													

            cTeamBossSwitch	= Unpacker.Get_byte();													

            cExploreSwitch	= Unpacker.Get_byte();													

            cPVPSwitch	= Unpacker.Get_byte();													

            cItemSwitch	= Unpacker.Get_byte();													

            // lAwardResetTime is read last, after all five switch bytes.
            lAwardResetTime	= Unpacker.Get_int64();													

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			// Each byte prints as hex, so 1 shows as "1" and 255 as "ff".
			t = t + cIOSVitemSwitch.ToString("x") + ",";									
			
			t = t + cTeamBossSwitch.ToString("x") + ",";									
			
			t = t + cExploreSwitch.ToString("x") + ",";									
			
			t = t + cPVPSwitch.ToString("x") + ",";									
			
			t = t + cItemSwitch.ToString("x") + ",";									
			
			t = t + lAwardResetTime.ToString("x") + ",";								
			
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
            // The five bytes are parsed in their packed order, then the int64; a failure at any
            // step returns false with the earlier fields already set.
            if (!ProtocolBase.ParseByte(ref p, ref cIOSVitemSwitch))		return false;																
            if (!ProtocolBase.ParseByte(ref p, ref cTeamBossSwitch))		return false;																
            if (!ProtocolBase.ParseByte(ref p, ref cExploreSwitch))		return false;																
            if (!ProtocolBase.ParseByte(ref p, ref cPVPSwitch))		return false;																
            if (!ProtocolBase.ParseByte(ref p, ref cItemSwitch))		return false;																
            if (!ProtocolBase.ParseLong(ref p, ref lAwardResetTime))		return false;															
			return true;
		}		
	}	
	
	/// <summary>
	/// C2M_GetSwitch
	/// </summary>
	public class C2M_GetSwitch : ProtocolBase
	{
								
		/// <summary>
		/// The message carries no fields of its own, so its content is the tag, when packed, plus
		/// whatever the base members write.
		/// </summary>
		public C2M_GetSwitch()
		{
			ID = ProtocolID.C2M_GetSwitch;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Only base members are written; with an empty base and packID false, Data holds
			// nothing but the packer's output for the base.
			base.PackMembers(ref packer);

		}
		
		public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
		{
			BinaryUnpacker unpacker	= new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex	= unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

		}
		
		public override string DefaultToString()
		{
			string t = base.DefaultToString();
			if (t != string.Empty)
				t = "{" + t + "},";
							
			// Returns the braced base text, or an empty string when the base writes nothing.
			return t;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
				
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int indx = p.IndexOf("},");

                if (indx >= 0)
                    p = p.Substring(indx + 2);
            }
			// Returns true once the base part, if any, has been consumed, because there are no
			// fields left to parse.
			return true;
		}		
	}	

}
