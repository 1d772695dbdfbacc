using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Server-to-client reply with the result code, message, both ranks, and the opponent's name,
/// adventurer IDs, and PvP records.
/// </summary>
public class M2C_GetPVPEnemyData : ProtocolBase
{
/// <summary>
/// int32, the member of M2C_GETPVPENEMYDATA
/// </summary>
public int nResult = 0;
/// <summary>
/// string, the member of M2C_GETPVPENEMYDATA
/// </summary>
public string pMsg;
/// <summary>
/// int32, the member of M2C_GETPVPENEMYDATA
/// </summary>
public int nPlayerRank = 0;
/// <summary>
/// int32, the member of M2C_GETPVPENEMYDATA
/// </summary>
public int nEnemyRank = 0;
/// <summary>
/// uint32, the member of M2C_GETPVPENEMYDATA
/// </summary>
public uint uEnemyPecu = 0;
/// <summary>
/// string, the member of M2C_GETPVPENEMYDATA
/// </summary>
public string pEnemyName = string.Empty;
/// <summary>
/// uint32[], the member of M2C_GETPVPENEMYDATA
/// </summary>
public uint[] uEnemyAdventurerID = new uint[0];
/// <summary>
/// M2C_DB_PVPINFO_DATA, the member of M2C_GETPVPENEMYDATA
/// </summary>
public M2C_DB_PVPINFO_DATA playerPVPData = new M2C_DB_PVPINFO_DATA();
/// <summary>
/// M2C_DB_PVPINFO_DATA, the member of M2C_GETPVPENEMYDATA
/// </summary>
public M2C_DB_PVPINFO_DATA enemyPVPData = new M2C_DB_PVPINFO_DATA();
/// <summary>
/// Constructor for M2C_GETPVPENEMYDATA
/// </summary>
public M2C_GetPVPEnemyData()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.M2C_GetPVPEnemyData;
}
/// <summary>
/// Pack message M2C_GETPVPENEMYDATA to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The optional 4-byte ID comes before all the members.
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
	// The write order of these nine fields is the wire layout; UnpackMembers must read them in the
	// same order and with the same types.
	packer.Pack_int32(nResult);
	packer.Pack_string(pMsg);
	packer.Pack_int32(nPlayerRank);
	packer.Pack_int32(nEnemyRank);
	packer.Pack_uint32(uEnemyPecu);
	packer.Pack_string(pEnemyName);
	packer.PackArray(uEnemyAdventurerID);
	// Nested records are packed with false, so they carry no ID of their own; the reader must also
	// pass false.
	packer.PackProtocolBase(playerPVPData, false);
	packer.PackProtocolBase(enemyPVPData, false);
}

///<summary>
/// Unpack M2C_GETPVPENEMYDATA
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
	// Stores the end position after both nested records have been read.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	nResult = Unpacker.Get_int32();
	pMsg = Unpacker.Get_string();
	nPlayerRank = Unpacker.Get_int32();
	nEnemyRank = Unpacker.Get_int32();
	uEnemyPecu = Unpacker.Get_uint32();
	pEnemyName = Unpacker.Get_string();
	uEnemyAdventurerID = Unpacker.GetArray_uint32();
	// The false flag matches the packing side, where the nested records were written without their
	// ID.
	playerPVPData = Unpacker.GetProtocolBase<M2C_DB_PVPINFO_DATA>(false);
	enemyPVPData = Unpacker.GetProtocolBase<M2C_DB_PVPINFO_DATA>(false);
}

/// <summary>
/// get M2C_GETPVPENEMYDATA as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		retStr = "{" + retStr + "},";
	}
	// The integer fields are written in lowercase hex; for example, a rank of 26 appears as "1a".
	retStr += nResult.ToString("x") + ",";
	retStr += pMsg + ",";
	retStr += nPlayerRank.ToString("x") + ",";
	retStr += nEnemyRank.ToString("x") + ",";
	retStr += uEnemyPecu.ToString("x") + ",";
	retStr += pEnemyName + ",";
	retStr += ProtocolBase.ArrayToString(uEnemyAdventurerID) + ",";
	// Each nested record is put in braces so that ParseProtocol can read it as one unit.
	retStr += "{" + playerPVPData.ToString() + "}" + ",";
	retStr += "{" + enemyPVPData.ToString() + "}" + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input returns true with every field left unchanged.
	if(p == string.Empty) return true;

if(p[0] == '{')
{
	p = p.Substring(1);
	if(!base.DefaultParse(ref p))
	{
		return false;
	}
	// Skips to just after the first "}," following the base block.
	int index = p.IndexOf("},");
	if(index >= 0)
	{
		p = p.Substring(index+2);
	}
}
// Parsing stops at the first field that fails and returns false; fields parsed before it keep
// their new values.
if(!ProtocolBase.ParseInt(ref p, ref nResult))
{
	return false;
}
if(!ProtocolBase.ParseString(ref p, ref pMsg))
{
	return false;
}
if(!ProtocolBase.ParseInt(ref p, ref nPlayerRank))
{
	return false;
}
if(!ProtocolBase.ParseInt(ref p, ref nEnemyRank))
{
	return false;
}
if(!ProtocolBase.ParseUInt(ref p, ref uEnemyPecu))
{
	return false;
}
if(!ProtocolBase.ParseString(ref p, ref pEnemyName))
{
	return false;
}
if(!ProtocolBase.ParseArray(ref p, out uEnemyAdventurerID))
{
	return false;
}
// The two nested records are read in the same order they are written: player first, then enemy.
if(!ProtocolBase.ParseProtocol<M2C_DB_PVPINFO_DATA>(ref p, out playerPVPData))
{
	return false;
}
if(!ProtocolBase.ParseProtocol<M2C_DB_PVPINFO_DATA>(ref p, out enemyPVPData))
{
	return false;
}
return true;
}
}
}
