/*
 * Runs the same Spleeter extraction as its base but keeps the first of the two output files listed
 * by the tool instead of the second.
 */
using System;

namespace TorlaVex.AudioClips.Core.Editor
{
    /// <summary>
    /// 消除
    /// </summary>
    public class ExtractingVocalsEditToolProvider : ExtractingBGMEditToolProvider
    {
        public ExtractingVocalsEditToolProvider(TimeSpan start, TimeSpan end) : base(start, end)
        {

        }

        protected override BaseReplaceEditToolProvider CreateNewInstance()
        {
            return new ExtractingVocalsEditToolProvider(BeginTime, EndTime);
        }
        protected override string SelectPath(string[] paths)
        {
            return paths[0];
        }
    }
}
