using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Message from A to M that echoes the request fields and adds the enemy's adventurer records.
/// </summary>
public class A2M_GetPVPEnemyData : ProtocolBase
{
/// <summary>
/// int64, the member of A2M_GETPVPENEMYDATA
/// </summary>
public long login_id = 0;
/// <summary>
/// byte, the member of A2M_GETPVPENEMYDATA
/// </summary>
public byte cType = 0;
/// <summary>
/// int64, the member of A2M_GETPVPENEMYDATA
/// </summary>
public long lEnemyID = 0;
/// <summary>
/// ProtocolBase[], the member of A2M_GETPVPENEMYDATA
/// </summary>
public M2C_DB_ADVENTURER_DATA[] EnemyAdventurer = new M2C_DB_ADVENTURER_DATA[0];
/// <summary>
/// Constructor for A2M_GETPVPENEMYDATA
/// </summary>
public A2M_GetPVPEnemyData()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.A2M_GetPVPEnemyData;
}
/// <summary>
/// Pack message A2M_GETPVPENEMYDATA to BinaryPacker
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
	// The first three fields use the same layout as M2A_GetPVPEnemyData, and the adventurer array
	// is written after them.
	packer.Pack_int64(login_id);
	packer.Pack_byte(cType);
	packer.Pack_int64(lEnemyID);
	// Each element is a nested protocol; GetArray_ProtocolBase on the read side must use the same
	// element type.
	packer.PackArray(EnemyAdventurer);
}

///<summary>
/// Unpack A2M_GETPVPENEMYDATA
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
	// Stores the read position after the nested array.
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
	EnemyAdventurer = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
}

/// <summary>
/// get A2M_GETPVPENEMYDATA as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		retStr = "{" + retStr + "},";
	}
	// Numeric fields are written in lowercase hex, and the parse side reads them back in the same
	// order.
	retStr += login_id.ToString("x") + ",";
	retStr += cType.ToString("x") + ",";
	retStr += lEnemyID.ToString("x") + ",";
	retStr += ProtocolBase.ArrayToString(EnemyAdventurer) + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input succeeds and leaves all fields unchanged.
	if(p == string.Empty) return true;

if(p[0] == '{')
{
	p = p.Substring(1);
	if(!base.DefaultParse(ref p))
	{
		return false;
	}
	// Drops the text up to and including the first "}," after the base block.
	int index = p.IndexOf("},");
	if(index >= 0)
	{
		p = p.Substring(index+2);
	}
}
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
// Elements are parsed as M2C_DB_ADVENTURER_DATA, which matches the field's type.
if(!ProtocolBase.ParseArray<M2C_DB_ADVENTURER_DATA>(ref p, out EnemyAdventurer))
{
	return false;
}
return true;
}
}
}
