/*
 * Declares a MonoBehaviour holding two shared static string lists and a per-instance output path.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using UnityEngine;

public class Logger : MonoBehaviour
{
    static List<string> mLines = new List<string>();
    static List<string> mWriteTxt = new List<string>();
    string outpath;
}
