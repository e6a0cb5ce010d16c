/*
 * Provides key-value save storage. DataCollection keeps five typed lists of key and value entries
 * and searches them linearly. The generic DataSystemCore writes any serializable object with
 * BinaryFormatter to one file under Application.persistentDataPath. Initialize is the entry point:
 * it runs the NewDataObject hook, writes a fresh file from GetNewDataObject when none exists, and
 * then loads the file into dataCollection. Subclasses supply the starting data by overriding
 * GetNewDataObject. Every save overwrites the whole file, and the byte-array helpers use the same
 * format in memory.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace TelviRio
{
    /// <summary>
    /// Marked serializable so BinaryFormatter can write it; each nested entry class carries the
    /// same attribute for the same reason.
    /// </summary>
    [System.Serializable]
    public class DataCollection
    {
        /// <summary>
        /// Each value type has its own list, so the same key can appear in several lists without
        /// clashing.
        /// </summary>
        public List<StringData> stringData;
        public List<FloatData> floatData;
        public List<IntData> intData;
        public List<LongData> longData;
        public List<BoolData> boolData;

        /// <summary>
        /// Entries are reference objects, so the setters change a stored value in place rather than
        /// replacing the entry.
        /// </summary>
        [System.Serializable]
        public class StringData
        {
            public string key;
            public string value;

            public StringData(string newKey = "", string newValue = "")
            {
                key = newKey;
                value = newValue;
            }
        }

        [System.Serializable]
        public class FloatData
        {
            public string key;
            public float value;

            public FloatData(string newKey = "", float newValue = 0)
            {
                key = newKey;
                value = newValue;
            }
        }

        [System.Serializable]
        public class IntData
        {
            public string key;
            public int value;

            public IntData(string newKey = "", int newValue = 0)
            {
                key = newKey;
                value = newValue;
            }
        }

        [System.Serializable]
        public class LongData
        {
            public string key;
            public long value;

            public LongData(string newKey = "", long newValue = 0)
            {
                key = newKey;
                value = newValue;
            }
        }

        [System.Serializable]
        public class BoolData
        {
            public string key;
            public bool value;

            public BoolData(string newKey = "", bool newValue = false)
            {
                key = newKey;
                value = newValue;
            }
        }

        /// <summary>
        /// All five lists start empty and non-null. The accessors still check for null because the
        /// fields are public and can be reassigned.
        /// </summary>
        public DataCollection()
        {
            stringData = new List<StringData>();
            floatData = new List<FloatData>();
            intData = new List<IntData>();
            longData = new List<LongData>();
            boolData = new List<BoolData>();
        }

        /// <summary>
        /// Updates the first entry whose key is equal and returns; otherwise it appends a new
        /// entry, so keys stay unique as long as writes go through this method. A null or empty
        /// list is replaced by a new list holding just this entry, and only that path logs.
        /// </summary>
        public void SetString(string key, string value)
        {
            if (stringData != null && stringData.Count > 0)
            {
                foreach (StringData data in stringData)
                {
                    if (key == data.key)
                    {
                        data.value = value;
                        return;
                    }
                }

                stringData.Add(new StringData(key, value));
            }
            else
            {
                stringData = new List<StringData>();
                stringData.Add(new StringData(key, value));
                Debug.Log("New StringData Entry: " + key + ": " + value);
            }
        }

        /// <summary>
        /// A missing key yields string.Empty. Only when the list is null or empty does a read also
        /// store the key with an empty value; a miss against a non-empty list stores nothing.
        /// </summary>
        public string GetString(string key)
        {
            if (stringData != null && stringData.Count > 0)
            {
                foreach (StringData data in stringData)
                {
                    if (key == data.key)
                    {
                        return data.value;
                    }
                }

                return string.Empty;
            }
            else
            {
                stringData = new List<StringData>();
                stringData.Add(new StringData(key, string.Empty));
                Debug.Log("New StringData Entry: " + key + ": ");
                return string.Empty;
            }
        }

        /// <summary>
        /// Same lookup, update and append rules as SetString, for float values.
        /// </summary>
        public void SetFloat(string key, float value)
        {
            if (floatData != null && floatData.Count > 0)
            {
                foreach (FloatData data in floatData)
                {
                    if (key == data.key)
                    {
                        data.value = value;
                        return;
                    }
                }

                floatData.Add(new FloatData(key, value));
            }
            else
            {
                floatData = new List<FloatData>();
                floatData.Add(new FloatData(key, value));
                Debug.Log("New FloatData Entry: " + key + ": " + value);
            }
        }

        /// <summary>
        /// Same as GetString, with 0 as the result for a missing key.
        /// </summary>
        public float GetFloat(string key)
        {
            if (floatData != null && floatData.Count > 0)
            {
                foreach (FloatData data in floatData)
                {
                    if (key == data.key)
                    {
                        return data.value;
                    }
                }

                return 0;
            }
            else
            {
                floatData = new List<FloatData>();
                floatData.Add(new FloatData(key, 0));
                Debug.Log("New FloatData Entry: " + key + ": " + 0);
                return 0;
            }
        }

        /// <summary>
        /// Same rules as SetString, for int values.
        /// </summary>
        public void SetInt(string key, int value)
        {
            if (intData != null && intData.Count > 0)
            {
                foreach (IntData data in intData)
                {
                    if (key == data.key)
                    {
                        data.value = value;
                        return;
                    }
                }

                intData.Add(new IntData(key, value));
            }
            else
            {
                intData = new List<IntData>();
                intData.Add(new IntData(key, value));
                Debug.Log("New IntData Entry: " + key + ": " + value);
            }
        }

        /// <summary>
        /// Same as GetString, with 0 as the result for a missing key.
        /// </summary>
        public int GetInt(string key)
        {
            if (intData != null && intData.Count > 0)
            {
                foreach (IntData data in intData)
                {
                    if (key == data.key)
                    {
                        return data.value;
                    }
                }

                return 0;
            }
            else
            {
                intData = new List<IntData>();
                intData.Add(new IntData(key, 0));
                Debug.Log("New IntData Entry: " + key + ": " + 0);
                return 0;
            }
        }

        /// <summary>
        /// Same rules as SetString, for long values.
        /// </summary>
        public void SetLong(string key, long value)
        {
            if (longData != null && longData.Count > 0)
            {
                foreach (LongData data in longData)
                {
                    if (key == data.key)
                    {
                        data.value = value;
                        return;
                    }
                }

                longData.Add(new LongData(key, value));
            }
            else
            {
                longData = new List<LongData>();
                longData.Add(new LongData(key, value));
                Debug.Log("New LongData Entry: " + key + ": " + value);
            }
        }

        /// <summary>
        /// Same as GetString, with 0 as the result for a missing key.
        /// </summary>
        public long GetLong(string key)
        {
            if (longData != null && longData.Count > 0)
            {
                foreach (LongData data in longData)
                {
                    if (key == data.key)
                    {
                        return data.value;
                    }
                }

                return 0;
            }
            else
            {
                longData = new List<LongData>();
                longData.Add(new LongData(key, 0));
                Debug.Log("New LongData Entry: " + key + ": " + 0);
                return 0;
            }
        }

        /// <summary>
        /// Same rules as SetString, for bool values.
        /// </summary>
        public void SetBool(string key, bool value)
        {
            if (boolData != null && boolData.Count > 0)
            {
                foreach (BoolData data in boolData)
                {
                    if (key == data.key)
                    {
                        data.value = value;
                        return;
                    }
                }

                boolData.Add(new BoolData(key, value));
            }
            else
            {
                boolData = new List<BoolData>();
                boolData.Add(new BoolData(key, value));
                Debug.Log("New BoolData Entry: " + key + ": " + value);
            }
        }

        /// <summary>
        /// Same as GetString, with false as the result for a missing key.
        /// </summary>
        public bool GetBool(string key)
        {
            if (boolData != null && boolData.Count > 0)
            {
                foreach (BoolData data in boolData)
                {
                    if (key == data.key)
                    {
                        return data.value;
                    }
                }

                return false;
            }
            else
            {
                boolData = new List<BoolData>();
                boolData.Add(new BoolData(key, false));
                Debug.Log("New BoolData Entry: " + key + ": " + false);
                return false;
            }
        }
    }

    /// <summary>
    /// Persists a single object of type T; T and everything it references must be serializable for
    /// BinaryFormatter to write it.
    /// </summary>
    public class DataSystemCore<T>
    {
        public T dataCollection;
        public bool isInitialized = false;
        /// <summary>
        /// Holds only the file name; the full path is rebuilt on every access.
        /// </summary>
        public string saveDataName = "Saves.sav";

        public string saveDataPath {
            get
            {
                return Path.Combine(Application.persistentDataPath, saveDataName);
            }
        }

        /// <summary>
        /// Initializes the setting. No Initialization for new data object.
        /// </summary>
        public virtual void NewDataObject()
        {
            
        }

        /// <summary>
        /// Creates a new data object.
        /// </summary>
        /// <returns>The new data object.</returns>
        public virtual T GetNewDataObject()
        {
            // Yields null for class types and zeroed values for structs, so subclasses override
            // this to supply starting data.
            return default;
        }

        /// <summary>
        /// Initializes the data system core.
        /// </summary>
        public virtual void Initialize()
        {
            // The flag makes repeated calls do nothing. It is set only after loading returns, so a
            // load that throws leaves the core uninitialized.
            if (!isInitialized)
            {
                // The hook runs before any file access, so subclasses can prepare state first.
                NewDataObject();

                //check if file exists
                if (!File.Exists(saveDataPath))
                {
                    // A missing file is first written with a fresh object, so the load below reads
                    // from disk.
                    CreateSaveData();
                }

                dataCollection = LoadData();

                isInitialized = true;
            }
        }

        /// <summary>
        /// Occurs when creating save data.
        /// </summary>
        public virtual void CreateSaveData()
        {
            // Deletes every PlayerPrefs entry, so creating a new save also clears stored
            // preferences.
            PlayerPrefs.DeleteAll();

            // This local shares the field's name: the fresh object is written to disk, but the
            // dataCollection field is left unchanged.
            T dataCollection = GetNewDataObject();

            // The stream below opens with FileMode.Create, which truncates any existing file, so
            // the whole save is replaced.
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = new FileStream(saveDataPath, FileMode.Create);

            bf.Serialize(file, dataCollection);
            file.Close();

            Debug.Log("Save file created!");
        }

        /// <summary>
        /// Save the specified data.
        /// </summary>
        /// <param name="data">Data.</param>
        public virtual void SaveData(T data)
        {
            // When a file exists it is overwritten with data. Otherwise a fresh file is created
            // first, and the method calls itself once to take the first branch.
            if (File.Exists(saveDataPath))
            {
                BinaryFormatter bf = new BinaryFormatter();
                using FileStream file = new FileStream(saveDataPath, FileMode.Create);

                bf.Serialize(file, data);
                file.Close();

                Debug.Log("Game Saved!");
            }
            else
            {
                CreateSaveData();
                SaveData(data);
            }
        }

        /// <summary>
        /// Writes the dataCollection field instead of a passed object. It does not check for an
        /// existing file, since FileMode.Create makes one either way.
        /// </summary>
        public virtual void SaveData()
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = new FileStream(saveDataPath, FileMode.Create);

            bf.Serialize(file, dataCollection);
            file.Close();

            Debug.Log("Game Saved!");
        }
        /// <summary>
        /// Loads the saved data, or a new data object if no save file exists.
        /// </summary>
        public virtual T LoadData()
        {
            // The cast assumes the file holds a T; a file written from another type makes it throw
            // InvalidCastException.
            if (File.Exists(saveDataPath))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                using FileStream fileStream = new FileStream(saveDataPath, FileMode.Open);

                T dataCollection = (T)binaryFormatter.Deserialize(fileStream);
                fileStream.Close();

                Debug.Log("Game Loaded!");

                return dataCollection;
            }
            else
            {
                // Without a file, a fresh object is returned but not written to disk.
                return GetNewDataObject();
            }
        }

        /// <summary>
        /// Gamedatas to byte.
        /// </summary>
        /// <returns>The data to byte.</returns>
        /// <param name="newDataCollection">Data collection.</param>
        public virtual byte[] GamedataToByte(T newDataCollection)
        {
            // Serializes into memory and returns a new array of the stream's contents, in the same
            // format that SaveData writes to disk.
            BinaryFormatter bf = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                bf.Serialize(ms, newDataCollection);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Gamedatas from byte.
        /// </summary>
        /// <returns>The data from byte.</returns>
        /// <param name="arrBytes">Arr bytes.</param>
        public virtual T GamedataFromByte(byte[] arrBytes)
        {
            using (var memStream = new MemoryStream())
            {
                var binForm = new BinaryFormatter();
                // The buffer is copied into the stream and rewound to position 0 before
                // deserializing, because Write leaves the position at the end.
                memStream.Write(arrBytes, 0, arrBytes.Length);
                memStream.Seek(0, SeekOrigin.Begin);
                return (T)binForm.Deserialize(memStream);
            }
        }

        /// <summary>
        /// Delete All data including currencies and other values.
        /// </summary>
        public virtual void DeleteAll()
        {
            // Runs the NewDataObject hook and then writes dataCollection over the save file. Any
            // reset of dataCollection has to happen in an override of that hook, because the base
            // version does nothing.
            NewDataObject();
            SaveData(dataCollection);

            Debug.Log("Game Data Deleted!");
        }
    }
}
