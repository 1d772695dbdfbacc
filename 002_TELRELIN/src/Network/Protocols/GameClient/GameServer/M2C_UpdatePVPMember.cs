using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Server-to-client message with the updated adventurer records after a PvP team change.
/// </summary>
public class M2C_UpdatePVPMember : ProtocolBase
{
/// <summary>
/// ProtocolBase[], the member of M2C_UPDATEPVPMEMBER
/// </summary>
public M2C_DB_ADVENTURER_DATA[] updateData = new M2C_DB_ADVENTURER_DATA[0];
/// <summary>
/// Constructor for M2C_UPDATEPVPMEMBER
/// </summary>
public M2C_UpdatePVPMember()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.M2C_UpdatePVPMember;
}
/// <summary>
/// Pack message M2C_UPDATEPVPMEMBER to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The 4-byte ID is written first only when packID is set.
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
	// Each element is a nested protocol, and the array's element layout must match
	// GetArray_ProtocolBase on the read side.
	packer.PackArray(updateData);
}

///<summary>
/// Unpack M2C_UPDATEPVPMEMBER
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
	// Stores the read position after the nested records.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	updateData = Unpacker.GetArray_ProtocolBase<M2C_DB_ADVENTURER_DATA>();
}

/// <summary>
/// get M2C_UPDATEPVPMEMBER as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		// Base output is wrapped in braces so the parser can skip it as one block.
		retStr = "{" + retStr + "},";
	}
	retStr += ProtocolBase.ArrayToString(updateData) + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input succeeds and leaves updateData as it was.
	if(p == string.Empty) return true;

if(p[0] == '{')
{
	p = p.Substring(1);
	if(!base.DefaultParse(ref p))
	{
		return false;
	}
	int index = p.IndexOf("},");
	if(index >= 0)
	{
		p = p.Substring(index+2);
	}
}
// Each element is parsed as M2C_DB_ADVENTURER_DATA, matching the declared element type.
if(!ProtocolBase.ParseArray<M2C_DB_ADVENTURER_DATA>(ref p, out updateData))
{
	return false;
}
return true;
}
}
}
