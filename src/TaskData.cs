/*
 * Data record type that adds nothing of its own to DataBase.
 */
using UnityEngine;

public class TaskData : DataBase
{
    public TaskData()
    {

    }
}
