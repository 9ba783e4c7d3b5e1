using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared helpers: creating and clearing child objects, sorting, random numbers, hashing and the
/// chat's bad-word filter.
/// </summary>
public static class Utils
{
    public enum Dir
    {
        ASCENDING,
        DECENDING,
    }

    /// <summary>
    /// Creates a copy of the prefab under parent at the local position. A zero scale keeps the
    /// prefab's own scale.
    /// </summary>
    public static GameObject createGO(this GameObject prefab, GameObject parent, Vector3 scale = default(Vector3), Vector3 position = default(Vector3))
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent.transform, false);
        if (scale != Vector3.zero)
            go.transform.localScale = scale;
        go.transform.localPosition = position;
        return go;
    }

    public static void cleanAllChilds(this GameObject parent)
    {
        foreach (Transform child in parent.transform)
            UnityEngine.Object.Destroy(child.gameObject);
    }

    public static void cleanAllChildsImmediate(GameObject parent)
    {
        foreach (Transform child in parent.transform)
            UnityEngine.Object.DestroyImmediate(child.gameObject);
    }

    public static string Md5(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            return string.Concat(hash.Select(b => b.ToString("x2")));
        }
    }

    /// <summary>
    /// Masks each word of GameController's bad-word list with stars, whatever its case.
    /// </summary>
    public static string CheckBadWord(string text)
    {
        string[] badWords = GameController.Instance.ListBadWords;
        if (badWords == null || string.IsNullOrEmpty(text))
            return text;
        foreach (string word in badWords.Where(w => !string.IsNullOrEmpty(w)))
        {
            int index;
            while ((index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase)) >= 0)
                text = text.Substring(0, index) + new string('*', word.Length) + text.Substring(index + word.Length);
        }
        return text;
    }

    /// <summary>
    /// The name of a phone card type from its code.
    /// </summary>
    public static string getNameCard(int cardCode)
    {
        return ((VippayCard_CardInfo.CardType)cardCode).ToString();
    }

    /// <summary>
    /// A random int from min up to, but not including, max.
    /// </summary>
    public static int getRandom(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static string convertInt2String(long value)
    {
        return AppUtils.Format(value);
    }

    /// <summary>
    /// Sorts the list in place by the key; equal keys keep their order.
    /// </summary>
    public static void Sort<TKey, T>(ref List<T> list, Func<T, TKey> key, Dir direction = Dir.ASCENDING)
    {
        list = direction == Dir.ASCENDING ? list.OrderBy(key).ToList() : list.OrderByDescending(key).ToList();
    }

    public static void Swap<T>(ref List<T> list, int first, int second)
    {
        T item = list[first];
        list[first] = list[second];
        list[second] = item;
    }

    /// <summary>
    /// Fills the array with the value; a null array is first created with that length.
    /// </summary>
    public static T[] PopulateOneDimension<T>(T value, T[] array, int length)
    {
        if (array == null)
            array = new T[length];
        for (int i = 0; i < array.Length; i++)
            array[i] = value;
        return array;
    }

    /// <summary>
    /// Fills every row of the array with the value; a null array is first created with rows of
    /// columns items.
    /// </summary>
    public static T[][] PopulateTwoDimension<T>(T value, T[][] array, int rows, int columns = 0)
    {
        if (array == null)
        {
            array = new T[rows][];
            for (int i = 0; i < rows; i++)
                array[i] = new T[columns];
        }
        foreach (T[] row in array)
            PopulateOneDimension(value, row, row.Length);
        return array;
    }

    /// <summary>
    /// Counts the label from one amount to the other, then calls back.
    /// </summary>
    public static void effectChangeNumber(long from, long to, UILabel label, EndCallback callback = null)
    {
        if (label.gameObject.activeInHierarchy)
            label.StartCoroutine(doChangeNumber(from, to, label, callback));
        else
        {
            label.text = AppUtils.FormatMoney(to);
            if (callback != null)
                callback();
        }
    }

    private static IEnumerator doChangeNumber(long from, long to, UILabel label, EndCallback callback)
    {
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            label.text = AppUtils.FormatMoney(from + (to - from) * i / steps);
            yield return new WaitForSeconds(0.05f);
        }
        if (callback != null)
            callback();
    }

    /// <summary>
    /// The amount that a money label shows, from its digits.
    /// </summary>
    public static long getCurrentValueMoney(string text)
    {
        string digits = new string((text ?? string.Empty).Where(char.IsDigit).ToArray());
        long value;
        return long.TryParse(digits, out value) ? value : 0;
    }
}
