using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// <summary>
/// Client-to-server message that carries a key and a list of transaction IDs from an iOS in-app
/// purchase.
/// </summary>
public class C2M_InAppBillingForIOS : ProtocolBase
{
/// <summary>
/// string, the member of C2M_INAPPBILLING
/// </summary>
public string pKey = string.Empty;
/// <summary>
/// string[], the member of C2M_INAPPBILLING
/// </summary>
public string[] pTransactionIDs = new string[0];
/// <summary>
/// Constructor for C2M_INAPPBILLING
/// </summary>
public C2M_InAppBillingForIOS()
	: base()
{
	// The ID is fixed here so that DefaultPack can write it and a receiver can tell which message
	// type follows.
	ID = ProtocolID.C2M_InAppBillingForIOS;
}
/// <summary>
/// Pack message C2M_INAPPBILLING to BinaryPacker
/// </summary>
/// <param name="packID">whether pack ID or not</param>
public override void DefaultPack(bool packID)
{
	BinaryPacker packer = new BinaryPacker();
	// When packID is true, the 4-byte ID comes before the members, so the reader must pass the
	// same flag to DefaultUnpack.
	if(packID)
	{
		packer.PackU32((uint)ID);
	}
	// Members are written in a fixed order: base fields, then pKey, then the transaction ID array.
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
	// The field order here must match UnpackMembers exactly, because the binary form has no field
	// names.
	packer.Pack_string(pKey);
	packer.PackArray(pTransactionIDs);
}

///<summary>
/// Unpack C2M_INAPPBILLING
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
	// Records how far the reader got, so a caller can find any data that follows this message in
	// the same buffer.
	UnpackedIndex = unpacker.Index;
}
/// <summary>
/// Unpack protocol
/// </summary>
/// <param name="Unpacker">the unpacker</param>
public override void UnpackMembers(ref BinaryUnpacker Unpacker)
{
	base.UnpackMembers(ref Unpacker);

	pKey = Unpacker.Get_string();
	pTransactionIDs = Unpacker.GetArray_string();
}

/// <summary>
/// get C2M_INAPPBILLING as string
/// </summary>
/// <returns>the created string</returns>
public override string DefaultToString()
{
	string retStr = base.DefaultToString();
	if(retStr != string.Empty)
	{
		// Base output is wrapped in braces so that DefaultParse can find it and skip it as one
		// block.
		retStr = "{" + retStr + "},";
	}
	retStr += pKey + ",";
	retStr += ProtocolBase.ArrayToString(pTransactionIDs) + ",";
	return retStr;
}

public override bool DefaultParse(ref string p)
{
	// An empty input counts as success and leaves every field at its current value.
	if(p == string.Empty) return true;

if(p[0] == '{')
{
	p = p.Substring(1);
	if(!base.DefaultParse(ref p))
	{
		return false;
	}
	// Skips past the end of the base block; if no "}," is found, p is left as the base parser left
	// it.
	int index = p.IndexOf("},");
	if(index >= 0)
	{
		p = p.Substring(index+2);
	}
}
// Parse order must follow DefaultToString: pKey first, then the array.
if(!ProtocolBase.ParseString(ref p, ref pKey))
{
	return false;
}
if(!ProtocolBase.ParseArray(ref p, out pTransactionIDs))
{
	return false;
}
return true;
}
}
}
