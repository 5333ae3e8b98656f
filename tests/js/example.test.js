// The example page (example/) served as the README says: Apache with mod_mono on 127.0.0.1:8080,
// with the build's Mirarex.Validator.exe in its bin/. Needs root (Apache's children run as www-data).
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const fs = require('node:fs');
const os = require('node:os');
const path = require('node:path');
const { execFileSync } = require('node:child_process');
const { JSDOM } = require('jsdom');

const root = path.join(__dirname, '../..');
const site = 'http://127.0.0.1:8080/';
const example = fs.mkdtempSync(path.join(os.tmpdir(), 'example-'));
const apache = (action) => execFileSync('apache2', ['-f', path.join(example, 'apache.conf'), '-k', action], { env: { ...process.env, EXAMPLE: example } });

before(async () => {
    fs.chmodSync(example, 0o755);
    for (const file of ['Default.aspx', 'web.config', 'apache.conf']) fs.copyFileSync(path.join(root, 'example', file), path.join(example, file));
    fs.mkdirSync(path.join(example, 'bin'));
    fs.copyFileSync(path.join(root, 'build/App/Mirarex.Validator.exe'), path.join(example, 'bin/Mirarex.Validator.exe'));
    fs.mkdirSync(path.join(example, 'run'));
    execFileSync('chown', ['www-data', path.join(example, 'run')]);
    apache('start');
    for (let tries = 0; tries < 60; tries++) {
        try { if ((await fetch(site)).ok) return; } catch { }
        await new Promise(resolve => setTimeout(resolve, 1000));
    }
});

after(() => apache('stop'));

async function postBack(fields) {
    const page = await (await fetch(site)).text();
    const form = new URLSearchParams(fields);
    for (const [, name, value] of page.matchAll(/name="(__\w+)" id="\w+" value="([^"]*)"/g)) form.append(name, value);
    const answer = await (await fetch(site + 'Default.aspx', { method: 'POST', body: form })).text();
    return answer.match(/<span id="lblResult">([^<]*)/)[1];
}

test('the page holds the container, the style, the script and the icon, and its script runs', async () => {
    const page = await (await fetch(site)).text();
    assert.ok(page.includes("var ValidatorContainer={\n" +
        "Account:{txtName:{Length:{Min:'1',Max:'20',Msg:'Name: 1 to 20 letters'},English:{Msg:'Name: letters only'},ErrorID:'nameError'}," +
        "txtEmail:{Email:{Msg:'Email: not an address'},Tip:'emailTip'}," +
        "txtAge:{Integer:{Msg:'Age: a whole number'},Range:{Min:'1',Max:'120',Type:'Number',Msg:'Age: 1 to 120'},Tip:'ageTip',Required:'false'}}," +
        "Contact:{txtZip:{Zip:{Msg:'Zip: six digits'},Tip:'zipTip'},txtPhone:{MobileOrPhone:{Msg:'Phone: not a number'},Tip:'phoneTip',Required:'false'}}};"));
    assert.match(page, /<link rel='stylesheet' text='text\/css' href='\/WebResource\.axd\?[^']+' \/>/);
    assert.match(page, /<img id='falseIcon' src='\/WebResource\.axd\?[^']+'/);
    const script = page.match(/<script src='([^']+)'/)[1].replace(/&amp;/g, '&');
    assert.match(await (await fetch(new URL(script, site))).text(), /function MyValidator\(container\)/);

    const dom = new JSDOM(page, { url: site, runScripts: 'dangerously', resources: 'usable' });
    await new Promise(resolve => dom.window.addEventListener('load', resolve));
    assert.strictEqual(dom.window.Validator.ValidateByGroup('Account'), false);
    assert.strictEqual(dom.window.document.getElementById('nameError').innerHTML, 'Name: 1 to 20 letters');
    dom.window.close();
});

test('a postback shows IsAllPass and the error count of its group', async () => {
    assert.strictEqual(await postBack({ txtName: 'Ann1', txtEmail: 'bad', txtAge: '', btnAccount: 'Save account' }), 'IsAllPass: False, errors: 2');
    assert.strictEqual(await postBack({ txtName: 'Ann', txtEmail: 'ann@example.com', txtAge: '30', btnAccount: 'Save account' }), 'IsAllPass: True, errors: 0');
});
