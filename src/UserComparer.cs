/*
 * Sorts FacebookUserInfo objects by score, highest first.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

internal class UserComparer : IComparer
{
    public int Compare(object x, object y){
        return ((FacebookUserInfo)y).score - ((FacebookUserInfo)x).score;
    }
}
