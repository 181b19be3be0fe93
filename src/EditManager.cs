/*
 * Holds the global edit-mode state and tells registered editable objects and event listeners when
 * it is entered or left. Enter and exit calls are ignored when the mode already matches, so
 * listeners see each change once. The Cancel button leaves edit mode in any frame it is pressed,
 * unless cancelling has been turned off.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditManager : MonoBehaviour
{
    public delegate void EditManagerHandler();
    public event EditManagerHandler EditModeEntered;
    public event EditManagerHandler EditModeExited;

    private static EditManager instance = null;

    /// <summary>
    /// Read and written only through Editing; entering or leaving edit mode does not change it.
    /// </summary>
    private bool editing = false;

    private IList<PositionEditableScript> editables = new List<PositionEditableScript>();

    private bool inEditMode = false;

    private bool canCancelEditMode = true;

    /// <summary>
    /// Caches the first EditManager found; while none exists each call searches again, logs an
    /// error and returns null.
    /// </summary>
    public static EditManager GetInstance()
    {
        if( instance == null )
        {
            instance = FindObjectOfType( typeof( EditManager ) ) as EditManager;
            if( instance == null )
            {
                Debug.LogError( "No EditManager found!" );
            }
        }

        return instance;
    }

    public bool Editing
    {
        get { return editing; }
        set { editing = value; }
    }

    public bool InEditMode
    {
        get { return inEditMode; }
    }

    public void AddEditable( PositionEditableScript editable )
    {
        editables.Add( editable );
    }

    public void RemoveEditable( PositionEditableScript editable )
    {
        editables.Remove( editable );
    }

    public void ClearEditables()
    {
        editables.Clear();
    }

    public void EnterEditMode()
    {
        if( inEditMode )
        {
            return;
        }

        inEditMode = true;

        // Editables are told in list order, before the events fire.
        foreach( PositionEditableScript editable in editables )
        {
            editable.OnEditEnter();
        }

        if( EditModeEntered != null )
        {
            EditModeEntered();
        }
    }

    public void ExitEditMode()
    {
        if( !inEditMode )
        {
            return;
        }

        inEditMode = false;

        foreach( PositionEditableScript editable in editables )
        {
            editable.OnEditExit();
        }

        if( EditModeExited != null )
        {
            EditModeExited();
        }
    }

    public bool CanCancelEditMode
    {
        get { return canCancelEditMode; }
        set { canCancelEditMode = value; }
    }

    /// <summary>
    /// Polled every frame; while CanCancelEditMode is false, Cancel has no effect.
    /// </summary>
    private void Update()
    {
        if( Input.GetButtonDown( "Cancel" ) && CanCancelEditMode )
        {
            ExitEditMode();
        }
    }
}
