/*
 * Static helpers: a coroutine wrapper that keeps the last value yielded, a depth-first search for
 * a named descendant, a random pick from aiNames and the current Unix time in whole seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class RushUtil : MonoBehaviour
{
    public class CoroutineWithData
    {
        public Coroutine coroutine { get; private set; }
        public object result;
        private IEnumerator target;
        public CoroutineWithData(MonoBehaviour owner, IEnumerator target)
        {
            this.target = target;
            this.coroutine = owner.StartCoroutine(Run());
        }

        /// <summary>
        /// Steps the wrapped iterator itself, so each yielded value is stored in result before
        /// being passed on to Unity. After the iterator ends, result keeps the last yielded value.
        /// </summary>
        private System.Collections.IEnumerator Run()
        {
            while (target.MoveNext()){
                result = target.Current;
                yield return result;
            }
        }
    }

    public static string[] aiNames = new string[]{"Agnes", "Alicia", "Allen", "Allison", "Andrew", "Anita", "Audrey", "Betsy", "Beulah", "Bob", "Camille", "Carla", "Carmen", "Carol", "Celia", "Cesar", "Charley", "Cleo", "Connie", "David", "Dean", "Dennis", "Diana", "Diane", "Donna", "Dora", "Edna", "Elena", "Eloise", "Fabian", "Felix", "Fifi", "Flora", "Floyd", "Fran", "Frances", "Frederic", "Georges", "Gilbert", "Gloria", "Gustav", "Hattie", "Hazel", "Hilda", "Hortense", "Hugo", "Igor", "Ike", "Inez", "Ingrid", "Ione", "Irene", "Iris", "Isabel", "Isidore", "Ivan", "Janet", "Jeanne", "Joan", "Juan", "Katrina", "Keith", "Klaus", "Lenny", "Lili", "Luis", "Marilyn", "Michelle", "Mitch", "Noel", "Opal", "Paloma", "Rita", "Roxanne", "Sandy", "Stan", "Tomas", "Wilma"};

    /// <summary>
    /// Checks each child's name, then searches that child's subtree before the next sibling, so a
    /// deep match under an earlier child wins over a later direct child. tran itself is not
    /// compared, and null means no match.
    /// </summary>
    public static Transform findChildWithName(Transform tran, string name)
    {
        for (int i = 0; i < tran.childCount; i++)
        {
            if (tran.GetChild(i).name.Equals(name))
            {
                return tran.GetChild(i);
            }
            Transform found = findChildWithName(tran.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static string getRandomName()
    {
        int index = UnityEngine.Random.Range(0, aiNames.Length);
        return aiNames[index];
    }

    public static int getTimeSinceEpoch()
    {
        return (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
    }
}
