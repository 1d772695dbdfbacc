using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Client-to-server message that carries one text message.
/// </summary>
public class C2M_UpdateMessage : ProtocolBase
{
/// <summary>
/// string, the member of C2M_UPDATEMESSAGE
/// </summary>
public string pMessage;
/// <summary>
/// Constructor for C2M_UPDATEMESSAGE
/// </summary>
public C2M_UpdateMessage()
	: base()
{
	// Sets the type ID that DefaultPack writes when packID is true.
	ID = ProtocolID.C2M_UpdateMessage;
}
/// <summary>
/// Pack message C2M_UPDATEMESSAGE to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// The 4-byte ID goes before the members only when asked, so the unpack side must match.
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
	// pMessage has no initial value, so it is packed as it stands when no value has been set.
	packer.Pack_string(pMessage);
}

///<summary>
/// Unpack C2M_UPDATEMESSAGE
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
	// Stores the read position so a caller knows where this message ends.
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
/// get C2M_UPDATEMESSAGE as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		// Base fields are wrapped in braces so the parser can skip them as a block.
		retStr = "{" + retStr + "},";
	}
	retStr += pMessage + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// Empty input succeeds and leaves pMessage unchanged.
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
// The text form has a single string field after the optional base block.
if(!ProtocolBase.ParseString(ref p, ref pMessage))
{
	return false;
}
return true;
}
}
}
