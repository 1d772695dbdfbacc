/*
 * Defines three save messages, each wrapping a single nested record: quest data, hero data or mail
 * data. In each one, PackMembers hands the record to PackProtocolBase, and UnpackMembers rebuilds
 * it with GetProtocolBase, passing false on both sides so the layouts agree. DefaultPack and
 * DefaultUnpack add the optional 32-bit protocol ID around those calls and store the resulting
 * buffer or end position. The text form wraps the record's own ToString output in braces, and
 * DefaultParse reads it back with ParseProtocol.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Carries one DB_QUEST_DATA record and nothing else after the base-class part.
	/// </summary>
	public class M2A_SaveQuest : ProtocolBase
	{
		public DB_QUEST_DATA dbQuestData;

		public M2A_SaveQuest()
		{
			this.ID = ProtocolID.M2A_SaveQuest;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The false argument matches GetProtocolBase(false) in UnpackMembers; changing it on
			// one side only would misalign the nested record.
			packer.PackProtocolBase(this.dbQuestData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Assigns the instance GetProtocolBase returns, replacing any record this message held
			// before.
			this.dbQuestData = Unpacker.GetProtocolBase<DB_QUEST_DATA>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// The record's text is enclosed in braces so its internal commas stay grouped; a null
			// dbQuestData throws NullReferenceException here.
			return text + "{" + this.dbQuestData.ToString() + "},";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// ParseProtocol assigns dbQuestData through an out parameter, so the field is set by
			// this call even when it reports failure.
			if (!ProtocolBase.ParseProtocol<DB_QUEST_DATA>(ref p, out this.dbQuestData))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Carries one M2C_DB_HERO_DATA record after the base-class part; its packing, printing and
	/// parsing follow the quest message step for step.
	/// </summary>
	public class M2A_SaveHero : ProtocolBase
	{
		public M2C_DB_HERO_DATA dbHeroData;

		public M2A_SaveHero()
		{
			this.ID = ProtocolID.M2A_SaveHero;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(this.dbHeroData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Reads the hero record with the same false argument used when packing it.
			this.dbHeroData = Unpacker.GetProtocolBase<M2C_DB_HERO_DATA>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			return text + "{" + this.dbHeroData.ToString() + "},";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseProtocol<M2C_DB_HERO_DATA>(ref p, out this.dbHeroData))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Carries one M2C_DB_MAIL_DATA record after the base-class part, with the same single-record
	/// layout as the other save messages.
	/// </summary>
	public class M2A_SaveMail : ProtocolBase
	{
		public M2C_DB_MAIL_DATA dbMailData;

		public M2A_SaveMail()
		{
			this.ID = ProtocolID.M2A_SaveMail;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(this.dbMailData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.dbMailData = Unpacker.GetProtocolBase<M2C_DB_MAIL_DATA>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			// A null dbMailData throws NullReferenceException when this text is built, because
			// ToString is called on it directly.
			return text + "{" + this.dbMailData.ToString() + "},";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseProtocol<M2C_DB_MAIL_DATA>(ref p, out this.dbMailData))
			{
				return false;
			}
			return true;
		}
	}
}
