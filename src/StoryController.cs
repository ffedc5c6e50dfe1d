/*
 * A component that only holds a private StoryUIController field and has no methods.
 */
using UnityEngine;

public class StoryController : MonoBehaviour
{
    StoryUIController storyUIController;
}
