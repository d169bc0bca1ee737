// Stand-in for CodeStage AntiCheat: the Obscured* types behave as the plain values they hold, and
// ObscuredPrefs stores through PlayerPrefs as it is (no cipher).
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        int value;
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
        public static implicit operator int(ObscuredInt o) { return o.value; }
        public static ObscuredInt operator ++(ObscuredInt o) { return o.value + 1; }
        public static ObscuredInt operator --(ObscuredInt o) { return o.value - 1; }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    public struct ObscuredFloat
    {
        float value;
        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat { value = v }; }
        public static implicit operator float(ObscuredFloat o) { return o.value; }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredBool
    {
        bool value;
        public static implicit operator ObscuredBool(bool v) { return new ObscuredBool { value = v }; }
        public static implicit operator bool(ObscuredBool o) { return o.value; }
        public override string ToString() { return value.ToString(); }
    }

    public static class ObscuredPrefs
    {
        /// <summary>Nothing is ciphered here, so the key is not used.</summary>
        public static void SetNewCryptoKey(string key) { }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
        public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
    }
}
