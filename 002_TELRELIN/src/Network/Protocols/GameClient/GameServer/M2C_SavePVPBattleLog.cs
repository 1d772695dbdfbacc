using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Server-to-client message that carries a list of PvP battle log records.
/// </summary>
public class M2C_SavePVPBattleLog : ProtocolBase
{
/// <summary>
/// ProtocolBase[], the member of M2C_SAVEPVPBATTLELOG
/// </summary>
public M2C_DB_PVPBATTLELOG_DATA[] pvpbattlelog = new M2C_DB_PVPBATTLELOG_DATA[0];
/// <summary>
/// Constructor for M2C_SAVEPVPBATTLELOG
/// </summary>
public M2C_SavePVPBattleLog()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.M2C_SavePVPBattleLog;
}
/// <summary>
/// Pack message M2C_SAVEPVPBATTLELOG to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The optional 4-byte ID comes before the log array.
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
	// Each log entry is a nested protocol, and the reader must use the same element type.
	packer.PackArray(pvpbattlelog);
}

///<summary>
/// Unpack M2C_SAVEPVPBATTLELOG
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
	// Records the read position after all the log entries.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	pvpbattlelog = Unpacker.GetArray_ProtocolBase<M2C_DB_PVPBATTLELOG_DATA>();
}

/// <summary>
/// get M2C_SAVEPVPBATTLELOG as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		// Base output is wrapped in braces so that DefaultParse can skip it.
		retStr = "{" + retStr + "},";
	}
	retStr += ProtocolBase.ArrayToString(pvpbattlelog) + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input succeeds and leaves pvpbattlelog unchanged.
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
// Elements are parsed as M2C_DB_PVPBATTLELOG_DATA, which matches the field's type.
if(!ProtocolBase.ParseArray<M2C_DB_PVPBATTLELOG_DATA>(ref p, out pvpbattlelog))
{
	return false;
}
return true;
}
}
}
