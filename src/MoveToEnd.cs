/*
 * Delegate for a coroutine given an int index, returning its IEnumerator.
 */
using System.Collections;

public delegate IEnumerator MoveToEnd(int index);
