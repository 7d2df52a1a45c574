/*
 * Links an element to the elements that CaveDataModel requires unlocked first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CaveElementDependency
{
    public CaveElement Element;
    public List<CaveElement> RequiredElements;
}
