/*
 * Loads each queued table asset from "Tables/<name>" through ResourceManager and handles each
 * loaded TemplateData the same way. It caches the object, registers it in
 * TemplateManager.TemplateDataDic under its runtime type and calls Init on it. A shared completion
 * counter marks one flag per finished load, and the callback fires once every flag is set. The
 * coroutine only issues the requests and yields a frame after the requests at i = 0, 10, 20 and so
 * on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiteTo.Dralatra.Templates
{
    public class TemplateLoader : MonoBehaviour
    {
        public List<string> tableNeedtoLoad = new List<string>();
        private Action completeCallback;

        /// <summary>
        /// The running total is static, so it accumulates across all calls to CCount for the life
        /// of the app domain.
        /// </summary>
        public static long totalCount = 0;

        public static void CCount(string name, long count)
        {
            totalCount += count;
            Debug.LogFormat("total count is {0}, {1} count is {2}", totalCount, name, count);
        }

        public void AddData(string tableName)
        {
            tableNeedtoLoad.Add(tableName);
        }

        public void StartLoadResourceScriptObjects(Action completeCallback)
        {
            this.completeCallback = completeCallback;
            StartCoroutine(LoadResourceScriptObjects());
        }

        public IEnumerator LoadResourceScriptObjects()
        {
            // There is one flag per queued table, and all start false.
            bool[] loadStatus = new bool[tableNeedtoLoad.Count];
            // The callbacks capture this counter and increment it in the order the loads finish,
            // not in request order.
            int index = 0;
            for (int i = 0; i < tableNeedtoLoad.Count; i++)
            {
                string strPath = UtilTools.StringBuilder("Tables/", tableNeedtoLoad[i]);
                ResourceManager.LoadRes(strPath, (args) =>
                {
                    try
                    {
                        var tempData = (TemplateData)args[0];
                        CacheObjects.PushForeverCache(tempData.name, tempData);
                        var type = tempData.GetType();
                        // Only the first table of a given runtime type is registered; later ones
                        // are still cached and initialised.
                        if (!TemplateManager.TemplateDataDic.ContainsKey(type))
                        {
                            TemplateManager.TemplateDataDic.Add(type, tempData);
                        }
                        tempData.Init();
                        loadStatus[index] = true;
                        OnStringFileLoaded(index++, loadStatus);
                    }
                    catch (Exception e)
                    {
                        // A failed table leaves its flag false, so the completion callback does
                        // not fire.
                        Debug.LogErrorFormat("Init template error! path:{0}, exception is : \n {1} ", strPath, e.ToString());
                    }
                });
                if (i % 10 == 0)
                    yield return null;
            }
        }

        private void OnStringFileLoaded(int index, bool[] loadStatus)
        {
            int iLoaded = 0;

            for (int i = 0; i < loadStatus.Length; ++i)
            {
                if (loadStatus[i])
                {
                    iLoaded++;
                }
            }

            // This is reached once per successful load, so the callback runs only on the load that
            // sets the final flag.
            if (iLoaded == loadStatus.Length && completeCallback != null)
            {
                completeCallback();
            }
        }
    }
}
