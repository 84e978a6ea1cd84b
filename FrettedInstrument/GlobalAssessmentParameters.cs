/*
 * Looks up factory-default assessment parameters by EQualityAssess in a dictionary built once, by
 * the static constructor, from AssessParameter.DefaultAssessments. Find returns a fresh copy so
 * callers cannot alter the shared defaults and throws ApplicationException for a key not in the
 * table; Name and Description both go through Find.
 */
using System;
using System.Collections.Generic;

namespace FrettedInstrument
{
    public static class GlobalAssessmentParameters
    {
        private static Dictionary<EQualityAssess, AssessParameter> dictParam;

        static GlobalAssessmentParameters()
        {
            dictParam = new Dictionary<EQualityAssess, AssessParameter>();

            foreach (AssessParameter ap in AssessParameter.DefaultAssessments)
            {
                dictParam.Add(ap.Assess, ap);
            }
        }

        public static AssessParameter Find(EQualityAssess eqa)
        {
            AssessParameter ap;
            if (!dictParam.TryGetValue(eqa, out ap))
            {
                throw new ApplicationException("GlobalAssessmentParameters: request for non-existent parameter.");
            }

            return new AssessParameter(ap);
        }

        public static string Name(EQualityAssess eqa)
        {
            AssessParameter ap = Find(eqa);
            return ap.Name;
        }

        public static string Description(EQualityAssess eqa)
        {
            AssessParameter ap = Find(eqa);
            return ap.Description;
        }
    }
}
