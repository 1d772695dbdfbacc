// Stands in for the Unity engine: what the placeholder prefabs need to know of how the game's code uses a component field (read from its IL).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	/// <summary>
	/// Reads the IL of every method of an assembly once and records, per field, whether some method
	/// stores a value other than null into it and whether some code tests it for null. A field that is
	/// neither stored nor tested is one that only the prefab wires.
	/// </summary>
	internal static class FieldUses
	{
		static readonly Dictionary<Assembly, (HashSet<(Module, int)> stored, HashSet<(Module, int)> tested)> s_Scanned = new Dictionary<Assembly, (HashSet<(Module, int)>, HashSet<(Module, int)>)>();
		static readonly Dictionary<FieldInfo, bool> s_Verdict = new Dictionary<FieldInfo, bool>();
		static OpCode[] s_OneByte, s_TwoByte;

		/// <summary>True when no method stores a non-null value into the field and no code tests it for null.</summary>
		internal static bool OnlyPrefabWired(FieldInfo f)
		{
			lock (s_Verdict)
			{
				if (s_Verdict.TryGetValue(f, out bool verdict)) return verdict;
				if (!s_Scanned.TryGetValue(f.Module.Assembly, out var uses)) s_Scanned[f.Module.Assembly] = uses = Scan(f.Module.Assembly);
				(Module, int) key = (f.Module, f.MetadataToken);
				return s_Verdict[f] = !uses.stored.Contains(key) && !uses.tested.Contains(key);
			}
		}

		static readonly Dictionary<Assembly, HashSet<Type>> s_Added = new Dictionary<Assembly, HashSet<Type>>();

		/// <summary>True when the type's own assembly adds it with AddComponent&lt;T&gt;: a component made at run time, which no prefab carries.</summary>
		internal static bool AddedAtRunTime(Type t)
		{
			lock (s_Verdict)
			{
				if (!s_Added.TryGetValue(t.Assembly, out HashSet<Type> added))
				{
					s_Added[t.Assembly] = added = new HashSet<Type>();
					Type[] types;
					try { types = t.Assembly.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
					foreach (Type type in types)
						foreach (MethodBase m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							byte[] il;
							try { il = m.GetMethodBody()?.GetILAsByteArray(); }
							catch (Exception) { continue; }
							if (il == null) continue;
							foreach (Instruction ins in Decode(il))
							{
								if (ins.op != OpCodes.Call && ins.op != OpCodes.Callvirt) continue;
								try
								{
									MethodBase callee = m.Module.ResolveMethod(ins.token);
									if (callee.Name == "AddComponent" && callee.IsGenericMethod) added.Add(callee.GetGenericArguments()[0]);
								}
								catch (Exception) { }
							}
						}
				}
				return added.Contains(t);
			}
		}

		struct Instruction
		{
			internal OpCode op;
			internal int token;
		}

		static (HashSet<(Module, int)>, HashSet<(Module, int)>) Scan(Assembly assembly)
		{
			HashSet<(Module, int)> stored = new HashSet<(Module, int)>(), tested = new HashSet<(Module, int)>();
			Type[] types;
			try { types = assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (Type type in types)
			{
				List<MethodBase> methods = new List<MethodBase>(type.GetMethods(all));
				methods.AddRange(type.GetConstructors(all));
				foreach (MethodBase m in methods)
				{
					byte[] il;
					try { il = m.GetMethodBody()?.GetILAsByteArray(); }
					catch (Exception) { continue; }
					if (il == null) continue;
					List<Instruction> code = Decode(il);
					for (int i = 0; i < code.Count; i++)
					{
						OpCode op = code[i].op;
						if (op == OpCodes.Stfld || op == OpCodes.Stsfld)
						{
							if (i == 0 || code[i - 1].op != OpCodes.Ldnull) Add(stored, m.Module, code[i].token);
						}
						else if ((op == OpCodes.Ldfld || op == OpCodes.Ldsfld) && IsNullTest(code, i, m.Module))
							Add(tested, m.Module, code[i].token);
					}
				}
			}
			return (stored, tested);
		}

		/// <summary>The loaded field is compared with null: `f == null`, `null != f`, `if (f)`, or a branch on it.</summary>
		static bool IsNullTest(List<Instruction> code, int i, Module module)
		{
			OpCode next = i + 1 < code.Count ? code[i + 1].op : OpCodes.Nop;
			if (IsBranchOnValue(next)) return true;
			if (next == OpCodes.Call && IsOperator(module, code[i + 1].token, "op_Implicit")) return true;
			if (next == OpCodes.Ldnull && i + 2 < code.Count) return IsComparison(code[i + 2], module);
			if (i > 0 && code[i - 1].op == OpCodes.Ldnull && i + 1 < code.Count) return IsComparison(code[i + 1], module);
			return false;
		}

		static bool IsBranchOnValue(OpCode op)
		{
			return op == OpCodes.Brtrue || op == OpCodes.Brtrue_S || op == OpCodes.Brfalse || op == OpCodes.Brfalse_S;
		}

		static bool IsComparison(Instruction ins, Module module)
		{
			if (ins.op == OpCodes.Ceq || ins.op == OpCodes.Cgt_Un || ins.op == OpCodes.Beq || ins.op == OpCodes.Beq_S || ins.op == OpCodes.Bne_Un || ins.op == OpCodes.Bne_Un_S) return true;
			return ins.op == OpCodes.Call && (IsOperator(module, ins.token, "op_Equality") || IsOperator(module, ins.token, "op_Inequality"));
		}

		static bool IsOperator(Module module, int token, string name)
		{
			try { return module.ResolveMethod(token).Name == name; }
			catch (Exception) { return false; }
		}

		static void Add(HashSet<(Module, int)> set, Module module, int token)
		{
			FieldInfo f;
			try { f = module.ResolveField(token); }
			catch (Exception) { return; }
			set.Add((f.Module, f.MetadataToken));
		}

		static List<Instruction> Decode(byte[] il)
		{
			if (s_OneByte == null) LoadOpCodes();
			List<Instruction> list = new List<Instruction>();
			int pos = 0;
			while (pos < il.Length)
			{
				OpCode op = il[pos] == 0xFE && pos + 1 < il.Length ? s_TwoByte[il[++pos]] : s_OneByte[il[pos]];
				pos++;
				int token = 0;
				switch (op.OperandType)
				{
					case OperandType.InlineNone: break;
					case OperandType.ShortInlineBrTarget:
					case OperandType.ShortInlineI:
					case OperandType.ShortInlineVar: pos += 1; break;
					case OperandType.InlineVar: pos += 2; break;
					case OperandType.InlineI8:
					case OperandType.InlineR: pos += 8; break;
					case OperandType.InlineSwitch: pos += 4 + 4 * BitConverter.ToInt32(il, pos); break;
					default: token = BitConverter.ToInt32(il, pos); pos += 4; break;
				}
				list.Add(new Instruction { op = op, token = token });
			}
			return list;
		}

		static void LoadOpCodes()
		{
			OpCode[] one = new OpCode[256], two = new OpCode[256];
			for (int i = 0; i < 256; i++) one[i] = two[i] = OpCodes.Nop;
			foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				OpCode op = (OpCode)f.GetValue(null);
				ushort v = (ushort)op.Value;
				if (op.Size == 1) one[v] = op;
				else two[v & 0xFF] = op;
			}
			s_TwoByte = two;
			s_OneByte = one;
		}
	}
}
