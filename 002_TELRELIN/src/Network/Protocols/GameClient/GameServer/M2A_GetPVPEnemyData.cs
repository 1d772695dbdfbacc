using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Message from M to A asking for PvP opponent data for a login ID, with a type byte and an enemy
/// ID.
/// </summary>
public class M2A_GetPVPEnemyData : ProtocolBase
{
/// <summary>
/// int64, the member of M2A_GETPVPENEMYDATA
/// </summary>
public long login_id = 0;
/// <summary>
/// byte, the member of M2A_GETPVPENEMYDATA
/// </summary>
public byte cType = 0;
/// <summary>
/// int64, the member of M2A_GETPVPENEMYDATA
/// </summary>
public long lEnemyID = 0;
/// <summary>
/// Constructor for M2A_GETPVPENEMYDATA
/// </summary>
public M2A_GetPVPEnemyData()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.M2A_GetPVPEnemyData;
}
/// <summary>
/// Pack message M2A_GETPVPENEMYDATA to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The optional 4-byte ID comes before the members.
	if(packID)
	{
		packer.PackU32((uint)ID);
	}
	PackMembers(ref packer);
	Data = packer.GetBuffer();
}
/// <summary>
/// Pack the member of this class
/// </summary>
/// <param name="packer">
/// participant packer
/// </param>
public override void PackMembers(ref BinaryPacker packer)
{
	base.PackMembers(ref packer);
	// The layout is an 8-byte login_id, then a 1-byte cType, then an 8-byte lEnemyID, and the
	// reader must use the same sizes in the same order.
	packer.Pack_int64(login_id);
	packer.Pack_byte(cType);
	packer.Pack_int64(lEnemyID);
}

///<summary>
/// Unpack M2A_GETPVPENEMYDATA
/// </summary>
/// <param name="UnpackData">the packed data</param>
/// <param name="unpackID">whether unpack ID or not</param>
public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
{
	BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
	if(unpackID)
	{
		ID = (ProtocolID)unpacker.GetU32();
	}
	UnpackMembers(ref unpacker);
	// Records the read position, which is 17 bytes after the base fields, plus 4 more when the ID
	// was unpacked.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	login_id = Unpacker.Get_int64();
	cType = Unpacker.Get_byte();
	lEnemyID = Unpacker.Get_int64();
}

/// <summary>
/// get M2A_GETPVPENEMYDATA as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		retStr = "{" + retStr + "},";
	}
	// The fields are written in lowercase hex, so a login_id of 255 becomes "ff".
	retStr += login_id.ToString("x") + ",";
	retStr += cType.ToString("x") + ",";
	retStr += lEnemyID.ToString("x") + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input returns true and changes nothing.
	if(p == string.Empty) return true;

if(p[0] == '{')
{
	p = p.Substring(1);
	if(!base.DefaultParse(ref p))
	{
		return false;
	}
	// Skips past the base block's closing "},".
	int index = p.IndexOf("},");
	if(index >= 0)
	{
		p = p.Substring(index+2);
	}
}
// The parse order must match DefaultToString: login_id, then cType, then lEnemyID.
if(!ProtocolBase.ParseLong(ref p, ref login_id))
{
	return false;
}
if(!ProtocolBase.ParseByte(ref p, ref cType))
{
	return false;
}
if(!ProtocolBase.ParseLong(ref p, ref lEnemyID))
{
	return false;
}
return true;
}
}
}
