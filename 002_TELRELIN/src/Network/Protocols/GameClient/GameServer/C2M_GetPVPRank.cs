using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Client-to-server request for the player's PvP rank; it has no fields beyond the base ones.
/// </summary>
public class C2M_GetPVPRank : ProtocolBase
{
/// <summary>
/// Constructor for C2M_GETPVPRANK
/// </summary>
public C2M_GetPVPRank()
	: base()
{
	// The type ID is the only thing that tells this request apart, since it has no members of its
	// own.
	ID = ProtocolID.C2M_GetPVPRank;
}
/// <summary>
/// Pack message C2M_GETPVPRANK to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// With packID true, the output holds the 4-byte ID plus whatever the base fields write.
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
	// Only the base fields are written, because this message has no members of its own.
	base.PackMembers(ref packer);
}

///<summary>
/// Unpack C2M_GETPVPRANK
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
	// Records the read position after the base fields.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

}

/// <summary>
/// get C2M_GETPVPRANK as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		// When the base fields write nothing, the text form is an empty string.
		retStr = "{" + retStr + "},";
	}
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input is the normal text form for this message and counts as success.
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
return true;
}
}
}
