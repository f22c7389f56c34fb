/*
 * Writes editor changes back into CSV tables by merging. Each method reads the whole file, keeps
 * the header lines, drops every data row whose key matches a row being saved, appends the saved
 * rows in their ToString form, and writes the result to the same path. A saved row therefore
 * replaces the file row with the same key wherever that row stood, and it always ends up at the
 * end of the file. DeleteAIStateData runs the same filter without appending, then also removes the
 * matching rows from the in-memory table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 策划编辑用
/// </summary>
public class SaveEditorData : MonoBehaviour
{
    /// <summary>
    /// Merge keyed on Id. For example, file rows with Ids 1,2,3 and a save of Ids 2 and 4 give rows
    /// 1,3,2,4 after the headers.
    /// </summary>
    public static void SaveSkillData(List<SkillData> _datas)
    {
        // _csv starts null; C# string concatenation treats null as empty, so the first += yields
        // just the first line.
        string _csv = null;
        string _path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/" + "SkillData.csv";

        // The text is split on '\n' only; the Trim below drops any '\r' left by Windows line
        // endings.
        string _text = MemoryTools.ReadFile(_path);
        string[] _lines = _text.Split('\n');
        List<string> _ret = new List<string>();

        for (int i = 0; i < _lines.Length; i++)
        {
            _lines[i] = _lines[i].Trim('\n', '\r');
            // Blank lines are dropped, including the empty piece after a trailing newline.
            if (_lines[i] == string.Empty)
            {
                continue;
            }
            // The first three physical lines are copied as the header without parsing; a blank
            // line among them still uses up one of the three.
            if (i < 3)
            {
                _ret.Add(_lines[i] + "\n");
            }
            else
            {
                //解析原始数据
                SkillData _data = new SkillData();
                // The row is parsed only to read its key; a kept row is written back with its
                // original text.
                MemoryTools.ParseData(_data, _lines[i].Split(','));
                //判断是不是重复数据
                bool _flag = true;
                foreach (var item in _datas)
                {
                    if (item.Id == _data.Id)
                    {
                        _flag = false;
                        break;
                    }
                }
                if (_flag)
                {
                    _ret.Add(_lines[i] + (_lines[i].Contains("\n") ? string.Empty : "\n"));
                }
            }



        }

        // Saved rows are appended after all kept rows, in list order, and each is normalised to
        // end in exactly one newline.
        foreach (SkillData _data in _datas)
        {
            string _line = _data.ToString();
            _line = _line.Trim('\n', '\r');
            _line += "\n";
            _ret.Add(_line);
        }

        foreach (string s in _ret)
        {
            _csv += s;
        }

        MemoryTools.WriteFile(_path, _csv);
    }

    /// <summary>
    /// Same merge as SaveSkillData, for the skill component table, keyed on Id.
    /// </summary>
    public static void SaveSkillCompData(List<SkillCompData> _datas)
    {
        string _csv = null;
        string _path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/" + "SkillCompData.csv";

        string _text = MemoryTools.ReadFile(_path);
        string[] _lines = _text.Split('\n');
        List<string> _ret = new List<string>();

        for (int i = 0; i < _lines.Length; i++)
        {
            _lines[i] = _lines[i].Trim('\n', '\r');
            if (_lines[i] == string.Empty)
            {
                continue;
            }
            if (i < 3)
            {
                _ret.Add(_lines[i] + "\n");
            }
            else
            {
                //解析原始数据
                SkillCompData _data = new SkillCompData();
                MemoryTools.ParseData(_data, _lines[i].Split(','));
                //判断是不是重复数据
                bool _flag = true;
                foreach (var item in _datas)
                {
                    if (item.Id == _data.Id)
                    {
                        _flag = false;
                        break;
                    }
                }
                if (_flag)
                {
                    _ret.Add(_lines[i] + (_lines[i].Contains("\n") ? string.Empty : "\n"));
                }
            }



        }

        foreach (SkillCompData _data in _datas)
        {
            string _line = _data.ToString();
            _line = _line.Trim('\n', '\r');
            _line += "\n";

            _ret.Add(_line);
        }

        foreach (string s in _ret)
        {
            _csv += s;
        }

        MemoryTools.WriteFile(_path, _csv);
    }

    /// <summary>
    /// Same merge, but keyed on AIId rather than a per-row id, so saving any state of an AI drops
    /// every file row of that AI. _datas must hold all of that AI's states: if the file has states
    /// A, B and C for AI 7 and only B is saved, the file keeps just B for AI 7.
    /// </summary>
    public static void SaveAIStateData(List<AIStateData> _datas)
    {
        string _csv = null;
        string _path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/" + "AIStateData.csv";

        string _text = MemoryTools.ReadFile(_path);
        string[] _lines = _text.Split('\n');
        List<string> _ret = new List<string>();

        for (int i = 0; i < _lines.Length; i++)
        {
            _lines[i] = _lines[i].Trim('\n', '\r');
            if (_lines[i] == string.Empty)
            {
                continue;
            }
            if (i < 3)
            {
                _ret.Add(_lines[i] + "\n");
            }
            else
            {
                //解析原始数据
                AIStateData _data = new AIStateData();
                MemoryTools.ParseData(_data, _lines[i].Split(','));
                //判断是不是重复数据
                bool _flag = true;
                foreach (var item in _datas)
                {
                    if (item.AIId == _data.AIId)
                    {
                        _flag = false;
                        break;
                    }
                }
                if (_flag)
                {
                    _ret.Add(_lines[i] + (_lines[i].Contains("\n") ? string.Empty : "\n"));
                }
            }
        }

        foreach (AIStateData _data in _datas)
        {
            string _line = _data.ToString();
            _line = _line.Trim('\n', '\r');
            _line += "\n";
            _ret.Add(_line);
        }

        foreach (string s in _ret)
        {
            _csv += s;
        }

        MemoryTools.WriteFile(_path, _csv);
    }

    /// <summary>
    /// Removes whole AIs from the file: every row whose AIId appears in _datas is dropped and
    /// nothing is appended. Null or empty input returns before the file is read.
    /// </summary>
    public static void DeleteAIStateData(List<AIStateData> _datas)
    {
        if (_datas == null || _datas.Count == 0)
            return;
        string _csv = null;
        string _path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/" + "AIStateData.csv";

        string _text = MemoryTools.ReadFile(_path);
        string[] _lines = _text.Split('\n');
        List<string> _ret = new List<string>();

        for (int i = 0; i < _lines.Length; i++)
        {
            _lines[i] = _lines[i].Trim('\n', '\r');
            if (_lines[i] == string.Empty)
            {
                continue;
            }
            if (i < 3)
            {
                _ret.Add(_lines[i] + "\n");
            }
            else
            {
                //解析原始数据
                AIStateData _data = new AIStateData();
                MemoryTools.ParseData(_data, _lines[i].Split(','));
                //判断是不是重复数据
                bool _flag = true;
                foreach (var item in _datas)
                {
                    if (item.AIId == _data.AIId)
                    {
                        _flag = false;
                        break;
                    }
                }
                if (_flag)
                {
                    _ret.Add(_lines[i] + (_lines[i].Contains("\n") ? string.Empty : "\n"));
                }
            }
        }

        foreach (string s in _ret)
        {
            _csv += s;
        }

        MemoryTools.WriteFile(_path, _csv);

        //删掉数据
        Dictionary<int, AIStateData> _dict = new Dictionary<int, AIStateData>();
        // The in-memory removal uses only _datas[0].AIId: every state DataManager returns for that
        // AI is taken out of AIStateData.Objects.
        _dict= DataManager.GetAIStateDatas( _datas[0].AIId);
        foreach (var _kv in _dict)
        {
            DataManager.AIStateData.Objects.Remove(_kv.Value);
        }
    }

    /// <summary>
    /// Merge keyed on Id for a file outside Assets. The path swaps "/Code/Client/Assets" in
    /// Application.dataPath for "/Design/CopyCsv"; if dataPath lacks that segment, Replace leaves
    /// it unchanged and the file is looked for directly in the Assets folder.
    /// </summary>
    public static void SaveSpawnerData(List<CharacterSpawnerData> _datas)
    {
        string _csv = null;
        string _path = Application.dataPath.Replace("/Code/Client/Assets", "/Design/CopyCsv") + "/" + "CharacterSpawnerData.csv";

        string _text = MemoryTools.ReadFile(_path);
        string[] _lines = _text.Split('\n');
        List<string> _ret = new List<string>();

        for (int i = 0; i < _lines.Length; i++)
        {
            _lines[i] = _lines[i].Trim('\n', '\r');
            if (_lines[i] == string.Empty)
            {
                continue;
            }
            if (i < 3)
            {
                _ret.Add(_lines[i] + "\n");
            }
            else
            {
                //解析原始数据
                CharacterSpawnerData _data = new CharacterSpawnerData();
                MemoryTools.ParseData(_data, _lines[i].Split(','));
                //判断是不是重复数据
                bool _flag = true;
                foreach (var item in _datas)
                {
                    if (item.Id == _data.Id)
                    {
                        _flag = false;
                        break;
                    }
                }
                if (_flag)
                {
                    _ret.Add(_lines[i] + (_lines[i].Contains("\n") ? string.Empty : "\n"));
                }
            }



        }

        foreach (CharacterSpawnerData _data in _datas)
        {
            string _line = _data.ToString();
            _line = _line.Trim('\n', '\r');
            _line += "\n";

            _ret.Add(_line);
        }

        foreach (string s in _ret)
        {
            _csv += s;
        }

        MemoryTools.WriteFile(_path, _csv);
    }

    /// <summary>
    /// Same merge and folder as SaveSpawnerData, for level rows keyed on Id.
    /// </summary>
    public static void SaveNewLevelData(List<NewLevelData> _datas)
    {
        string _csv = null;
        string _path = Application.dataPath.Replace("/Code/Client/Assets", "/Design/CopyCsv") + "/" + "NewLevelData.csv";

        string _text = MemoryTools.ReadFile(_path);
        string[] _lines = _text.Split('\n');
        List<string> _ret = new List<string>();

        for (int i = 0; i < _lines.Length; i++)
        {
            _lines[i] = _lines[i].Trim('\n', '\r');
            if (_lines[i] == string.Empty)
            {
                continue;
            }
            if (i < 3)
            {
                _ret.Add(_lines[i] + "\n");
            }
            else
            {
                //解析原始数据
                NewLevelData _data = new NewLevelData();
                MemoryTools.ParseData(_data, _lines[i].Split(','));
                //判断是不是重复数据
                bool _flag = true;
                foreach (var item in _datas)
                {
                    if (item.Id == _data.Id)
                    {
                        _flag = false;
                        break;
                    }
                }
                if (_flag)
                {
                    _ret.Add(_lines[i] + (_lines[i].Contains("\n") ? string.Empty : "\n"));
                }
            }



        }

        foreach (NewLevelData _data in _datas)
        {
            string _line = _data.ToString();
            _line = _line.Trim('\n', '\r');
            _line += "\n";

            _ret.Add(_line);
        }

        foreach (string s in _ret)
        {
            _csv += s;
        }

        MemoryTools.WriteFile(_path, _csv);
    }

    /// <summary>
    /// Merge keyed on PlotId. Every file row of a plot present in _datas is dropped and replaced by
    /// the rows in _datas, so a saved plot is written whole and rows removed in the editor
    /// disappear from the file.
    /// </summary>
    public static void SavePlotDirectorData(List<PlotDirectorData> _datas)
    {
        string _csv = null;
        string _path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/" + "PlotDirectorData.csv";

        string _text = MemoryTools.ReadFile(_path);
        string[] _lines = _text.Split('\n');
        List<string> _ret = new List<string>();

        for (int i = 0; i < _lines.Length; i++)
        {
            _lines[i] = _lines[i].Trim('\n', '\r');
            if (_lines[i] == string.Empty)
            {
                continue;
            }
            if (i < 3)
            {
                _ret.Add(_lines[i] + "\n");
            }
            else
            {
                //解析原始数据
                PlotDirectorData _data = new PlotDirectorData();
                // Fields are read by position: 0 Id, 1 PlotId, 2 Descript, 3 NextPlotId, 4 Actor,
                // 5 EventType as an int, 6 EventParam, 7 RightNowToNext. A row with fewer than
                // eight fields or a non-numeric number throws, and the file is then not written.
                string[] _strArr = Util.GetStringArrayFromString(_lines[i], ',');
                _data.Id = int.Parse(_strArr[0]);
                _data.PlotId = int.Parse(_strArr[1]);
                _data.Descript = _strArr[2];
                _data.NextPlotId = int.Parse(_strArr[3]);
                _data.Actor = int.Parse(_strArr[4]);
                _data.EventType = (StateType)int.Parse(_strArr[5]);
                _data.EventParam = _strArr[6];
                _data.RightNowToNext = int.Parse(_strArr[7]);

                //判断是不是重复数据
                bool _flag = true;
                foreach (var item in _datas)
                {
                    if (item.PlotId == _data.PlotId)
                    {
                        _flag = false;
                        break;
                    }
                }
                if (_flag)
                {
                    _ret.Add(_lines[i] + (_lines[i].Contains("\n") ? string.Empty : "\n"));
                }
            }
        }

        // With an empty _datas, nothing is dropped or appended, and the file is rewritten with its
        // existing rows minus blank lines.
        foreach (PlotDirectorData _data in _datas)
        {
            string _line = _data.ToString();
            _line = _line.Trim('\n', '\r');
            _line += "\n";
            _ret.Add(_line);
        }

        foreach (string s in _ret)
        {
            _csv += s;
        }

        MemoryTools.WriteFile(_path, _csv);
    }
}
