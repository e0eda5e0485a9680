// Tests of 009 FaceAuthReader logic that runs without WPF types: the transaction record that
// MainThread clears at each card check (Clear) and on an OCR retry (ClearOcrInfo).
using EvdeLio;
using FaceAuthReader;
using Xunit;

namespace Program.Tests
{
    public class FaceAuthReaderTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so ReaderLog.startLog runs before each one.
        /// </summary>
        public FaceAuthReaderTests() { ReaderLog.startLog(); }

        [Fact]
        public void ClearReturnsAFinishedSmartphoneTransactionToTheStateOfANewOne()
        {
            // Holds the constructor's defaults, so the asserts compare against them instead of
            // hard-coded values.
            var fresh = new TransactionData();
            var t = new TransactionData();
            var list = t.onShikakuBList;
            t.authType = TransactionData.AuthType.spBio;
            t.trialChance = 1;
            t.SPtrialChance = TransactionData.NO_TRIAL_CHANCE;
            t.setOnShikakuBList("12345678");
            t.onShikakuBRetryCount = 2;
            t.FARetryCount = 3;
            t.ngReason = TransactionData.NgReasonList.ONSHIKAKUB_NG;
            t.authResult = TransactionData.AuthResultList.FAILURE;
            t.mPasscodeVerifiedResultCode = CommConst.DEF_CONNECTION_RESULT_CODE.CANCEL;
            // With authType spBio, isAuthtypeSP reads true, so the false after Clear shows that
            // Clear changed it.
            Assert.True(t.isAuthtypeSP);

            t.Clear();

            Assert.False(t.isAuthtypeSP);
            Assert.Equal(fresh.authType, t.authType);
            Assert.Equal(fresh.trialChance, t.trialChance);
            Assert.Equal(fresh.SPtrialChance, t.SPtrialChance);
            Assert.Same(list, t.onShikakuBList);
            Assert.Empty(t.onShikakuBList);
            Assert.Equal(0, t.onShikakuBRetryCount);
            Assert.Equal(0, t.FARetryCount);
            Assert.Equal(TransactionData.NgReasonList.NONE, t.ngReason);
            Assert.Equal(TransactionData.AuthResultList.NONE, t.authResult);
            Assert.Equal(fresh.mPasscodeVerifiedResultCode, t.mPasscodeVerifiedResultCode);
        }

        [Fact]
        public void ClearDropsTheSubmissionChoiceOfThePreviousPatient()
        {
            var t = new TransactionData();
            t.submissionSelection = 1;

            t.Clear();

            Assert.Equal(0, t.submissionSelection);
        }

        [Fact]
        public void OcrRetryKeepsPinTriesAndNumberBRetriesButDropsTheOcrResult()
        {
            var t = new TransactionData();
            t.authMethod = TransactionData.SelectedAuthMethod.FaceAuth;
            t.trialChance = 2;
            t.onShikakuBRetryCount = 1;
            t.setOnShikakuBList("12345678");
            t.ocrResult = "12345678";

            // Per the asserts, this resets authMethod to None, empties the list and nulls
            // ocrResult, but keeps trialChance (2) and onShikakuBRetryCount (1).
            t.ClearOcrInfo();

            Assert.Equal(TransactionData.SelectedAuthMethod.None, t.authMethod);
            Assert.Empty(t.onShikakuBList);
            Assert.Null(t.ocrResult);
            Assert.Equal(2, t.trialChance);
            Assert.Equal(1, t.onShikakuBRetryCount);
        }
    }
}
