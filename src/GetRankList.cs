/*
 * Declares an empty MonoBehaviour with no fields or methods, so it sends no request.
 */
using UnityEngine;

using LitJson;

public class GetRankList : MonoBehaviour {
}
