/*
 * Keeps the list of mana trees and moves mana into and out of them one tree at a time, always
 * scanning trees in list order. The list is built lazily from the children of the ManaTrees
 * container on first use, and registration adds to it while reparenting each tree under that
 * container. Add and remove operations pick the first tree that is not full or not empty.
 * RestoreMana fills trees in order from the player's stored mana total.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManaManager : MonoBehaviour
{
    /// <summary>
    /// Null until the first registration or lookup, then filled from the ManaTrees container's
    /// children.
    /// </summary>
    private IList<ManaTree> manaTrees;
    public delegate void ManaTreesChangedHandler(int count);
    /// <summary>
    /// Raised with the new tree count on each registration, unregistration and each rebuild of the
    /// list.
    /// </summary>
    public event ManaTreesChangedHandler ManaTreesChanged;

    public void RegisterManaTree(ManaTree manaTree)
    {
        if (manaTrees == null)
        {
            manaTrees = FindAllManaTrees();
        }
        // A tree that is already listed is ignored and raises no event; this includes a tree that
        // the lazy rebuild just picked up from the container.
        if (manaTrees.Contains(manaTree))
        {
            return;
        }

        manaTrees.Add(manaTree);
        // Setting transform.parent keeps world position by default, so the local position is saved
        // and reapplied; a tree at local (11,0,-7) stays at (11,0,-7), now relative to the
        // container.
        Vector3 originalLocalPosition = manaTree.transform.localPosition;
        manaTree.transform.parent = Managers.Objects.ManaTrees.transform;
        manaTree.transform.localPosition = originalLocalPosition;
        if (this.ManaTreesChanged != null)
        {
            ManaTreesChanged(manaTrees.Count);
        }
    }

    public void UnregisterManaTree(ManaTree manaTree)
    {
        // Does nothing if the list was never built; otherwise the tree is detached to the scene
        // root.
        if (manaTrees != null)
        {
            manaTrees.Remove(manaTree);
            manaTree.transform.parent = null;
            if (this.ManaTreesChanged != null)
            {
                ManaTreesChanged(manaTrees.Count);
            }
        }
    }

    public IList<ManaTree> GetAllManaTrees()
    {
        if (manaTrees == null)
        {
            manaTrees = FindAllManaTrees();
        }
        return manaTrees;
    }

    private IList<ManaTree> FindAllManaTrees()
    {
        IList<ManaTree> manaTrees = new List<ManaTree>();
        foreach (ManaTree manaTree in Managers.Objects.ManaTrees.GetComponentsInChildren<ManaTree>())
        {
            manaTrees.Add(manaTree);
        }
        if (this.ManaTreesChanged != null)
        {
            ManaTreesChanged(manaTrees.Count);
        }
        return manaTrees;
    }

    public bool AreAllManaTreesFull()
    {
        foreach (ManaTree manaTree in GetAllManaTrees())
        {
            if (!manaTree.IsManaTreeFull())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the first tree in list order that is not full, or null when every tree is full or
    /// none is registered.
    /// </summary>
    public ManaTree GetNonFullManaTree()
    {
        foreach (ManaTree manaTree in GetAllManaTrees())
        {
            if (!manaTree.IsManaTreeFull())
            {
                return manaTree;
            }
        }
        return null;
    }

    private ManaTree GetNonEmptyManaTree()
    {
        foreach (ManaTree manaTree in GetAllManaTrees())
        {
            if (!manaTree.IsManaTreeEmpty())
            {
                return manaTree;
            }
        }
        return null;
    }

    public void AddMana()
    {
        ManaTree manaTree = GetNonFullManaTree();
        if (manaTree == null)
        {
            return;
        }
        manaTree.AddMana();
    }

    public void RemoveMana()
    {
        ManaTree manaTree = GetNonEmptyManaTree();
        if (manaTree == null)
        {
            return;
        }
        manaTree.RemoveMana();
    }

    /// <summary>
    /// The count is taken from trees in list order: removing 5 from trees holding 3 and 4 takes 3
    /// from the first, then 2 from the second. The loop stops early once every tree is empty, and a
    /// zero or negative count removes nothing.
    /// </summary>
    public void RemoveMana(int count)
    {
        int toRemove = count;
        while (toRemove > 0)
        {
            ManaTree manaTree = GetNonEmptyManaTree();
            if (manaTree == null)
            {
                return;
            }
            int manaToRemoveFromTree = Mathf.Min(toRemove, manaTree.ManaCount);
            manaTree.RemoveMana(manaToRemoveFromTree);
            toRemove -= manaToRemoveFromTree;
        }
    }

    public void RestoreMana()
    {
        // Every child of the container is registered first, so all of them are in the list before
        // mana is distributed.
        foreach (ManaTree manaTree in Managers.Objects.ManaTrees.GetComponentsInChildren<ManaTree>())
        {
            RegisterManaTree(manaTree);
        }

        // Active mana
        int manaToDistribute = Managers.Player.Mana;
        foreach (ManaTree manaTree in GetAllManaTrees())
        {
            // Each tree gets up to its Capacity: 25 mana over three trees of capacity 10 gives 10,
            // 10 and 5, and any trees after the one where the mana runs out are not touched.
            int manaOnTree = Mathf.Min(manaToDistribute, manaTree.Capacity);
            manaTree.RestoreAt(manaOnTree);
            manaToDistribute -= manaOnTree;
            if (manaToDistribute <= 0)
            {
                return;
            }
        }
        Debug.LogWarning("Not all mana distributed on ManaTrees. Seems like there is not enough ManaTrees to accomodate all the mana. Unassigned mana: " + manaToDistribute);
    }

    public void AddMana(ManaTree tree, ManaSpot spot)
    {
        // An empty spot takes the mana directly. Otherwise the same tree takes it if it has room,
        // and failing that the first non-full tree; if all trees are full, the mana is not placed.
        if (spot.Empty)
        {
            tree.AddMana(spot);
        }
        else if (!tree.IsManaTreeFull())
        {
            tree.AddMana();
        }
        else
        {
            ManaTree nonFullTree = GetNonFullManaTree();
            if (nonFullTree != null)
            {
                nonFullTree.AddMana();
            }
        }
    }
}
