/*
 * Turns a stage number into a boss resource name and loads that prefab from Resources through one
 * lazily created loader. GetBigBossPrefab gets the name from GetBigBossResourceName and, if
 * nothing loads under it, loads defaultName instead.
 */
using UnityEngine;

namespace Loader
{
    public class StageResourcesLoader
    {
        static StageResourcesLoader instance = null; //  staticなんだけれどもmono Behaviourを継承していないので参照するときはnewする
        const int TOTAL_THEME_COUNT = 14;  // 全てのテーマ(ステージ)数の合計

        /// <summary>
        /// 現在ロードされているのインスタンス
        /// プログラムの途中で現在ロードされているのインスタンスを書き換えることはないので、参照するためだけに使用される
        /// </summary>
        public static StageResourcesLoader Instance
        {
            get
            {
                // Created on first access and reused for every later call.
                if (instance == null)
                {
                    instance = new StageResourcesLoader();
                }
                return instance;
            }
        }
        

        /// <summary>
        /// 現在ステージに応じたボスのResources名を返します
        /// </summary>
        public string GetBigBossResourceName(int selectedStage, string format, string defaultName = "")
        {
            string resourceName = string.Empty;
            // ボスのステージ番号は59 + n * 60
            int bossBaseStageNum = 59;

            bool isBoss = false;  //  ボスかどうかフラグ
            // Checks the 15 boss stages 59, 119, ... 899, with i as the boss index.
            for (int i = 0; i < TOTAL_THEME_COUNT + 1; i++)  //  テーマ+boss数分
            {
                int nowStep = i % 5;  //  ステップ (A~E)
                int bossNum = bossBaseStageNum + i * 60;
                if (bossNum == selectedStage)
                {
                    // (59 + i * 60) / 60 equals i, so the grade is i % 5, the same value as
                    // nowStep.
                    int tmpGrade = (bossNum / 60) % 5;
                    if (nowStep == 4)
                    {
                        tmpGrade = 4;
                    }

                    char stageGrade = (char)('A' + tmpGrade);
                    // For example, stage 359 gives i = 5, so the format receives 2 and 'A', while
                    // stage 299 gives i = 4 and receives 1 and 'E'.
                    resourceName = string.Format(format, i / 5 + 1, stageGrade);
                    isBoss = true;
                    break;
                }
            }

            // A stage outside the boss list returns defaultName without any formatting.
            if (!isBoss)
            {
                return defaultName;
            }

            return resourceName;
        }

        /// <summary>
        /// 現在ステージに応じたボスのPrefabを返します
        /// </summary>
        public GameObject GetBigBossPrefab(int selectedStage, string format, string defaultName = "")
        {
            string resourceName = GetBigBossResourceName(selectedStage, format, defaultName);
            var obj = (GameObject)Resources.Load(resourceName, typeof(GameObject));
            if (obj == null)
            {
                // Resources.Load returns null for an unknown name, so defaultName is tried next,
                // and that load may also return null.
                return (GameObject)Resources.Load(defaultName, typeof(GameObject));
            }
            return obj;
        }
    }
}
