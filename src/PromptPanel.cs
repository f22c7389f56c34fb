/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class PromptPanel : MonoBehaviour
{

}
