using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Server-to-client reply that carries the player's PvP rank.
/// </summary>
public class M2C_GetPVPRank : ProtocolBase
{
/// <summary>
/// int32, the member of M2C_GETPVPRANK
/// </summary>
public int nPlayerRank = 0;
/// <summary>
/// Constructor for M2C_GETPVPRANK
/// </summary>
public M2C_GetPVPRank()
	: base()
{
	// Sets the type ID written when packID is true.
	ID = ProtocolID.M2C_GetPVPRank;
}
/// <summary>
/// Pack message M2C_GETPVPRANK to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The optional 4-byte ID comes before the rank.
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
	// The rank takes 4 bytes, and UnpackMembers reads it as an int32 in the same position.
	packer.Pack_int32(nPlayerRank);
}

///<summary>
/// Unpack M2C_GETPVPRANK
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
	// Records the read position after the rank.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	nPlayerRank = Unpacker.Get_int32();
}

/// <summary>
/// get M2C_GETPVPRANK as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		retStr = "{" + retStr + "},";
	}
	// The rank is written in lowercase hex, so 100 becomes "64"; ParseInt must read it back as
	// hex.
	retStr += nPlayerRank.ToString("x") + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input returns true and leaves nPlayerRank unchanged.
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
if(!ProtocolBase.ParseInt(ref p, ref nPlayerRank))
{
	return false;
}
return true;
}
}
}
