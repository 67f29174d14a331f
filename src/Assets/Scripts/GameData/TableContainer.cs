/*
 * GetTableData loads every listed table on its first call, whatever table is asked for, and later
 * calls only look up. Each table is a Hashtable from row id to an element object that LoadTable
 * fills by reflection. All tables sit in one outer Hashtable, keyed by table number * 100 + sub
 * number. A lookup is two Hashtable reads and yields null for an unknown table, sub or row.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;

// The game's data tables: one tab-separated file per table and sub-table in Tables/ (a header line of
// the element's field names, the first column the row id), loaded once, on first use.
public static class TableContainer
{
	public enum WHICH
	{
		/// <summary>
		/// Used as a table number beside the eTDataTable values in arrFiles, so its sub-tables get
		/// the keys 3000 and 3001.
		/// </summary>
		FIRSTUSE = 30,
	}

	// table, sub, file, element class
	private static object[,] arrFiles =
	{
		{ eTDataTable.ClassType, 0, "ClassType", typeof(ClassTypeElement) },
		{ eTDataTable.ClassType, 2, "ClassTypeString", typeof(StringTableElement) },
		{ eTDataTable.Guide, 1, "GuideString", typeof(StringTableElement) },
		{ eTDataTable.Nano, 0, "Nano", typeof(NanoElement) },
		{ eTDataTable.Nano, 1, "NanoString", typeof(StringTableElement) },
		{ eTDataTable.Nano, 3, "NanoIcon", typeof(IconElement) },
		{ eTDataTable.Nano, 4, "NanoTune", typeof(NanoTuneElement) },
		{ eTDataTable.Skill, 0, "Skill", typeof(SkillElement) },
		{ eTDataTable.Skill, 2, "SkillIcon", typeof(IconElement) },
		{ eTDataTable.Item, 0, "Item", typeof(ItemElement) },
		{ eTDataTable.Item, 1, "ItemString", typeof(StringTableElement) },
		{ eTDataTable.Item, 2, "ItemIcon", typeof(IconElement) },
		{ eTDataTable.Item, 3, "GeneralItem", typeof(GeneralItemElement) },
		{ WHICH.FIRSTUSE, 0, "FirstUse", typeof(FirstUseTableElement) },
		{ WHICH.FIRSTUSE, 1, "FirstUseString", typeof(StringTableElement) },
	};

	private static Hashtable tables;	// table * 100 + sub -> (row id -> element)

	public static object GetTableData(int iTable, int iSub, int iID)
	{
		if (tables == null)
		{
			tables = new Hashtable();
			for (int i = 0; i < arrFiles.GetLength(0); i++)
			{
				// Convert.ToInt32 turns either enum into its number; WHICH.FIRSTUSE with sub 1
				// gives 30 * 100 + 1 = 3001. A sub of 100 or more would reach the next table's
				// keys.
				tables[Convert.ToInt32(arrFiles[i, 0]) * 100 + (int)arrFiles[i, 1]] = LoadTable((string)arrFiles[i, 2], (Type)arrFiles[i, 3]);
			}
		}
		Hashtable rows = tables[iTable * 100 + iSub] as Hashtable;
		// A missing sub-table or row both give null; the caller must cast the result to that
		// table's element class.
		return (rows == null) ? null : rows[iID];
	}

	private static Hashtable LoadTable(string strFile, Type type)
	{
		Hashtable rows = new Hashtable();
		// File.ReadAllLines throws if the file is missing.
		string[] arrLines = File.ReadAllLines(AppContext.BaseDirectory + "Tables/" + strFile + ".txt");
		string[] arrFields = arrLines[0].Split('\t');
		for (int i = 1; i < arrLines.Length; i++)
		{
			if (arrLines[i].Length == 0)
				continue;
			string[] arrValues = arrLines[i].Split('\t');
			object element = Activator.CreateInstance(type);
			// j starts at 1 because column 0 is the row id, which becomes the key below.
			for (int j = 1; j < arrFields.Length; j++)
			{
				FieldInfo field = type.GetField(arrFields[j]);
				// Each header name must match a public field of the element class, and the cell
				// text is converted to that field's type, so "12" becomes int 12 for an int field.
				field.SetValue(element, Convert.ChangeType(arrValues[j], field.FieldType));
			}
			// A repeated row id replaces the earlier row.
			rows[int.Parse(arrValues[0])] = element;
		}
		return rows;
	}
}
