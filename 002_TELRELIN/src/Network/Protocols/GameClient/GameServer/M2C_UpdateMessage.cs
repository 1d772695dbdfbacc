using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Server-to-client message that carries one text message; its layout is the same as
/// C2M_UpdateMessage.
/// </summary>
public class M2C_UpdateMessage : ProtocolBase
{
/// <summary>
/// string, the member of M2C_UPDATEMESSAGE
/// </summary>
public string pMessage;
/// <summary>
/// Constructor for M2C_UPDATEMESSAGE
/// </summary>
public M2C_UpdateMessage()
	: base()
{
	// Sets the type ID written by DefaultPack when packID is true.
	ID = ProtocolID.M2C_UpdateMessage;
}
/// <summary>
/// Pack message M2C_UPDATEMESSAGE to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The 4-byte ID comes first only when asked, so the unpack side must use the same flag.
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
	// This is the only member, and UnpackMembers reads it back in the same position.
	packer.Pack_string(pMessage);
}

///<summary>
/// Unpack M2C_UPDATEMESSAGE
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
	// Keeps the read position so any following data can be located.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	pMessage = Unpacker.Get_string();
}

/// <summary>
/// get M2C_UPDATEMESSAGE as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		// Base output is put in braces so that DefaultParse can strip it.
		retStr = "{" + retStr + "},";
	}
	retStr += pMessage + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input returns true with pMessage untouched.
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
if(!ProtocolBase.ParseString(ref p, ref pMessage))
{
	return false;
}
return true;
}
}
}
