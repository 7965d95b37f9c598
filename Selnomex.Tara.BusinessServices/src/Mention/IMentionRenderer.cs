/*
 * Declares a mention renderer. Analyze inspects one target or many and gets subjects through a
 * callback that takes an array of ids. RenderText turns a text into its rendered form.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public interface IMentionRenderer<in T> where T: class
    {
        void Analyze(T target, Func<int[], IEnumerable<SubjectDTO>> getSubjectsByIds);

        void Analyze(IEnumerable<T> targets, Func<int[], IEnumerable<SubjectDTO>> getSubjectsByIds);

        string RenderText(string text);
    }
}
