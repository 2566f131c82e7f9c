/*
 * Holds inspector-set list and package file names plus a list of target objects, with no behavior.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AutoPackage : MonoBehaviour
{
    public string m_listFilename = string.Empty;
    public string m_packageFilename = string.Empty;
    public List<UnityEngine.Object> m_targetObjects = new List<UnityEngine.Object>();
}
